/*
 * Describes one animation step for a gem as a type string plus a payload. Each create method sets
 * the type ("clone", "move", "Drop", "explosion" or "ChangeColor") and fills the part of data or
 * settings that type needs, creating data first when it is null.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameAnimation
{
    public string type;
    public AnimationData data;
    public double dela;
    public int respawn;
    public float delay;
    public SettingsAnimation settings;

    public GameAnimation()
    {
        data = new AnimationData();
    }

    public GameAnimation(string Type)
    {
        type = Type;
        data = new AnimationData();
    }

    public void CreateCloneAnimation(BaseGemObject cloneObj)
    {
        type = "clone";
        // Replaces any existing data, so earlier queued positions or a colour are dropped.
        data = new AnimationDataClone();
        (data as AnimationDataClone).cloneObj = cloneObj;
    }

    internal void CreateMotion(BaseGemObject baseGemObject, double toX, double toY)
    {
        type = "move";
        if (data == null)
        {
            data = new AnimationData();
        }
        // Positions are queued, so repeated calls add successive move targets rather than
        // replacing the last one.
        data.positions.Enqueue(new Vector3((float)toX, (float)toY));
    }

    internal void createFall(string p, List<PathFallPoint> path)
    {
        type = "Drop";
        if (data == null)
        {
            data = new AnimationData();
        }
        data.pathFall = path;
    }

    internal void createExplosion(SettingsAnimation AnimationSetting)
    {
        if (data == null)
        {
            data = new AnimationData();
        }
        type = "explosion";
        settings = AnimationSetting;
    }

    public void createAnimationChangeColor(string color)
    {
        if (data == null)
        {
            data = new AnimationData();
        }
        type = "ChangeColor";
        data.color = color;
    }
}
