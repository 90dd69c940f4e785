/*
 * Draws a toolbar listing the names of the effects prefabs. It spawns the chosen one at this
 * object's position on start and again on every selection change.
 */
using System.Collections.Generic;
using UnityEngine;

public class Demo : MonoBehaviour
{
    public GameObject[] effects;

    private int selected = 0;
    private GameObject instance;
    bool loopedEffect;

    // Start is called before the first frame update
    void Start()
    {
        OnSwitch();
    }

    void OnGUI()
    {
        List<string> effectsList = new List<string>();
        foreach(GameObject effect in effects)
        {
            effectsList.Add(effect.name);
        }

        int oldSelected = selected;
        selected = GUILayout.Toolbar(selected, effectsList.ToArray());
        if (selected != oldSelected)
        {
            OnSwitch();
        }
    }

    void OnSwitch()
    {
        if (loopedEffect && instance != null)
        {
            Destroy(instance);
        }

        instance = Instantiate(effects[selected], transform.position, Quaternion.identity);

        // Effects carrying ParticleAutoDestruction remove themselves, so only the others are
        // destroyed here on the next switch.
        loopedEffect = !instance.GetComponent<ParticleAutoDestruction>();
    }
}
