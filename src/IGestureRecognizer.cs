/*
 * MonoBehaviour whose Start and Update methods are empty, so it adds no behavior of its own.
 */
using UnityEngine;

public class IGestureRecognizer : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
