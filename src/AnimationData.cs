/*
 * Holds data for one animation: name, color, queued Vector3 positions, fall-path points and queued
 * target grid elements, plus a clone gem object.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationData
{
    public string name;
    public string color;
    public Queue<Vector3> positions = new Queue<Vector3>();
    public List<PathFallPoint> pathFall = new List<PathFallPoint>();

    public Queue<GridElement> to = new Queue<GridElement>();
}

public class AnimationDataClone : AnimationData
{
    public BaseGemObject cloneObj;
}
