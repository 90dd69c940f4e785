/*
 * Keeps the first instance's GameObject alive across scene loads and destroys the GameObject of
 * any later instance during its Awake.
 */
using UnityEngine;

public class SingletonGameObject : MonoBehaviour
{
    private static SingletonGameObject singleton;

    void Awake()
    {
        if (singleton != null)
        {
            Destroy(gameObject);
            return;
        }
        singleton = this;
        DontDestroyOnLoad(gameObject);
    }
}
