using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Entry scene whose only job is to start loading the Preloader scene asynchronously.
/// </summary>
public class LoadSceneMain : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		// The scene name must match an entry in the build settings or loading fails at runtime.
		SceneManager.LoadSceneAsync("Preloader");
	}

}
