/*
 * Inspector data for a decor place: an id, the podhod object, and a box position and rotation.
 */
using UnityEngine;

public class PlaceDecor : MonoBehaviour
{
    public int id;
    public GameObject podhod; 
    public Vector3 boxPosition;
    public Vector3 boxRotation;
}
