using UnityEngine;

/// <summary>
/// Instance is the T found in the loaded scenes (GameManager is a scene object with its saver set);
/// only when there is none is a new object made for it, kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
				if (_instance == null)
				{
					GameObject singleton = new GameObject(typeof(T).Name);
					_instance = singleton.AddComponent<T>();
					DontDestroyOnLoad(singleton);
				}
			}
			return _instance;
		}
	}
}
