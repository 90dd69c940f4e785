/*
 * Touch record of position and phase. It can be built from a Unity Touch, from explicit values, or
 * left empty for the caller to fill. The static convert methods wrap the two filling constructors.
 */
using UnityEngine;

public class TouchInformation
{
    public Vector3 position;
    public TouchPhase phase;

    public TouchInformation(Touch touch)
    {
        // The Vector2 touch position widens to a Vector3 with z set to zero.
        this.position = touch.position;
        phase = touch.phase;
    }

    public TouchInformation(Vector3 _position, TouchPhase _phase)
    {
        this.position = _position;
        this.phase = _phase;
    }

    public TouchInformation()
    {
    }

    public static TouchInformation convert(Touch touch)
    {
        return new TouchInformation(touch);
    }

    public static TouchInformation convert(Vector3 position, TouchPhase _phase)
    {
        return new TouchInformation(position, _phase);
    }
}
