/*
 * Comics scene controller whose next step loads the Map scene through the injected PopUpManager.
 */
using Adic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Comics : MonoBehaviour
{
	[Inject]
	public PopUpManager popUpManager;

	private void Awake()
	{
		this.Inject();
	}

	public void next()
	{
		LoadSceneMap();
	}

	public void LoadSceneMap()
	{
		popUpManager.LoadScene("Map");
	}
}
