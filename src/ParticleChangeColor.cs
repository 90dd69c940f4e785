/*
 * Recolors particle1 by setting startColor on its main module, a struct whose setters write
 * through to the system.
 */
using UnityEngine;

public class ParticleChangeColor : MonoBehaviour
{
    public ParticleSystem particle1;

    public void changeColor(Color color)
    {
        ParticleSystem.MainModule mainModule = particle1.main;
        mainModule.startColor = color;
    }
}
