/*
 * Holds one sprite with its duration and start time; endTime adds the two, so the defaults end at
 * 0.1 s.
 */
using UnityEngine;

public class MovieClipFrame
{
    public MovieClipFrame(Sprite texture, float duration = 0.1f, float startTime = 0.0f)
    {
        this.texture = texture;
        this.duration = duration;
        this.startTime = startTime;
    }

    public Sprite texture;
    public float duration;
    public float startTime;

    public float endTime { get { return startTime + duration; } }
}
