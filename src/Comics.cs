using Adic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Comics : MonoBehaviour
{
	[Inject]
	public PopUpManager factory;

	private void Awake()
	{
		this.Inject();
	}

	/// <summary>
	/// Continuing the comics always goes straight to the map scene.
	/// </summary>
	public void next()
	{
		LoadSceneMap();
	}

	public void LoadSceneMap()
	{
		factory.LoadScene("Map");
	}
}
