/*
 * Marks a spot that can hold one building: Build parents the given object under this spot, keeping
 * its local position values, and flags the spot as taken.
 */
using UnityEngine;

public class BuildingPlace : MonoBehaviour {

    public bool isFree;
    public GameObject buildingPlace;
    public int id;
    public Vector3 boxPosition;
    public Vector3 boxRotation;

    // Use this for initialization
    void Start () {
        isFree = true;
    }

    public void Build(GameObject gameObject)
    {
        buildingPlace = gameObject;
        buildingPlace.transform.SetParent(this.gameObject.transform, false);
        isFree = false;
    }
}
