using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Holds a texture and a mesh renderer, but none of its handlers act on them.
/// </summary>
public class ChangeTexture : MonoBehaviour, IPointerDownHandler {
	public Texture mainTexture;
	public SkinnedMeshRenderer skinMesh;
	public void OnPointerDown (PointerEventData eventData) {

	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Reacts to the left mouse button press, but the branch does nothing.
		if (Input.GetKeyDown(KeyCode.Mouse0))
		{
		
		}
	}
}
