/*
 * Plain record linking a place id, an object id and a map id.
 */
using Adic;
using UnityEngine;

public class PlaceObject
{
    public int idPlace;
    public int idObject;
    public int idMap;
}
