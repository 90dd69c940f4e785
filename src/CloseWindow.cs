/*
 * On a left-button press, deactivates and destroys the parent panel, which is looked up once in
 * Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CloseWindow : MonoBehaviour, IPointerDownHandler
{
	private GameObject panel;

	private void Start()
	{
		panel = transform.parent.gameObject;
	}

	public void OnPointerDown(PointerEventData data)
	{
		if (data.button == PointerEventData.InputButton.Left)
		{
			panel.SetActive(false);
			Object.Destroy(panel);
		}
	}

	private void Update()
	{
	}
}
