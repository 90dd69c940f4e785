/*
 * Plain holder for a gesture's start point, end point and swipe direction string.
 */
using UnityEngine;

public class GestureObject
{
    public Vector3 beginPoint;
    public Vector3 endPoint;
    public string swipeDirection;
}
