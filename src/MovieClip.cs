/*
 * Plays a frame-by-frame sprite animation on a UI Image, driven by advanceTime calls with elapsed
 * seconds. init builds per-frame durations and start times from the fps and the number of sprites
 * in mTextures, every frame lasting 1/fps seconds. advanceTime moves the current time forward,
 * steps through frames whose end time has passed, and swaps the sprite when the frame changes. It
 * raises "Complete" at the end of the sequence and "CompletePause" on reaching PauseFrame through
 * eventDispatcher. A looping clip with no "Complete" listener wraps silently; with a listener it
 * stops on the last frame for the event, then continues with the leftover time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MovieClip : MonoBehaviour, IAnimatable
{
    // properties           
    public Image spriteRenderer;
    public Sprite[] mTextures;
    private List<float> mDurations;
    private List<float> mStartTimes;
    private float mDefaultFrameDuration;
    private float mCurrentTime;
    private int mCurrentFrame;
    private bool mLoop;
    private bool mPlaying;
    private bool mMuted;
    private bool mWasStopped;
    public bool isSetNativeSize = false;
    public void SetFirstFrame(){
        spriteRenderer.sprite = mTextures[0];
    }
    public void SetNativeSize()
    {
        spriteRenderer.SetNativeSize();
    }


    public EventDispatcher eventDispatcher;
    public int PauseFrame = 0;

    public MovieClip(int fps = 12)
    {
        init(fps);
    }

    /// <summary>
    /// Reads mTextures, so the sprites must be assigned first (with none, no frame timings are
    /// made, as when the engine constructs the clip). An fps of zero or less leaves the
    /// clip not playing and without frame timings.
    /// </summary>
    public void init(int fps)
    {
        eventDispatcher = new EventDispatcher();
        if (fps <= 0)
        {
            return;
        }

        int restFrameID;
        int numFrames = mTextures != null ? mTextures.Length : 0;

        mDurations = new List<float>(fps);
        mStartTimes = new List<float>(fps);
        mDefaultFrameDuration = 1.0f / fps;
        mLoop = true;
        mPlaying = true;
        mCurrentTime = 0;
        mCurrentFrame = 0;
        mWasStopped = true;

        for (restFrameID = 0; restFrameID < numFrames; ++restFrameID)
        {
            mDurations.Add(mDefaultFrameDuration);
            mStartTimes.Add(restFrameID * mDefaultFrameDuration);
        }
    }

    public void advanceTime(float passedTime)
    {
        if (!mPlaying || passedTime <= 0.0)
        {
            return;
        }

        int finalFrameID;

        int previousFrameID = mCurrentFrame;
        float restTime = 0.0f;
        bool dispatchCompleteEvent = false;
        // Needs at least one frame with timings, as totalTime reads the last entries of
        // mStartTimes and mDurations.
        float totalTime = this.totalTime;

        if (mWasStopped)
        {
            mWasStopped = false;
        }

        // A looping clip already at its end restarts from frame 0, which is also where the
        // leftover time of the recursive call below begins.
        if (mLoop && mCurrentTime >= totalTime)
        {
            mCurrentTime = 0.0f;
            mCurrentFrame = 0;
        }

        if (mCurrentTime < totalTime)
        {
            mCurrentTime += passedTime;
            finalFrameID = mTextures.Length - 1;

            // Example at 12 fps with three frames: each lasts about 0.083 s, starts are 0, 0.083
            // and 0.167, and the total is 0.25. From time 0, passing 0.1 s moves past frame 0's
            // end to frame 1 and stops there, as 0.1 is below 0.167.
            while (mCurrentTime > mStartTimes[mCurrentFrame] + mDurations[mCurrentFrame])
            {
                if (mCurrentFrame == finalFrameID)
                {
                    if (mLoop && !eventDispatcher.hasEventListener("Complete"))
                    {
                        // Wrapping keeps the overshoot, so a time of 0.27 in the example becomes
                        // 0.02 on frame 0.
                        mCurrentTime -= totalTime;
                        mCurrentFrame = 0;
                    }
                    else
                    {
                        // Time is clamped to the end so the event fires on the last frame; the
                        // overshoot is replayed below for a looping clip.
                        restTime = mCurrentTime - totalTime;
                        dispatchCompleteEvent = true;
                        mCurrentFrame = finalFrameID;
                        mCurrentTime = totalTime;
                        break;
                    }
                }
                else
                {
                    mCurrentFrame++;
                }
            }

            if ((mCurrentFrame == finalFrameID) && (mCurrentTime == totalTime))
                dispatchCompleteEvent = true;
        }

        if (mCurrentFrame != previousFrameID){
            spriteRenderer.sprite = mTextures[mCurrentFrame];
            if(isSetNativeSize)
                spriteRenderer.SetNativeSize();
        }

        if (dispatchCompleteEvent)
            eventDispatcher.dispatchEventWith("Complete", false, null);

        if (mLoop && restTime > 0.0)
            advanceTime(restTime); 
        // A PauseFrame of 0 turns this check off, so frame 0 can never be a pause frame.
        if(PauseFrame > 0){
            if(PauseFrame == mCurrentFrame){
                pause();
                eventDispatcher.dispatchEventWith("CompletePause", false, null);
            }
        }
    }


    public void play()
    {
        mPlaying = true;
    }

    public void pause()
    {
        mPlaying = false;
    }

    public void stop()
    {
        mPlaying = false;
        mWasStopped = true;
        currentFrame = 0;
    }

    /** The index of the frame that is currently being displayed. */
    public int currentFrame
    {
        get { return mCurrentFrame; }
        set
        {
            mCurrentFrame = value;
            mCurrentTime = 0.0f;

            // Sums the durations of earlier frames, so the time lands on the start of the chosen
            // frame; frame 2 at 12 fps gives about 0.167 s.
            for (int i = 0; i < value; ++i)
                mCurrentTime += getFrameDuration(i);
            spriteRenderer.sprite = mTextures[mCurrentFrame];
        }
    }
    public float getFrameDuration(int frameID)
    {
        if (frameID < 0 || frameID >= numFrames)
        {
            return 0.0f;
        }
        else
        {
            return mDurations[frameID];
        }
    }

    /** The total number of frames. */
    public int numFrames
    {
        get { return mTextures.Length; }
    }
    public bool isPlaying
    {
        get { return mPlaying && (mLoop || mCurrentTime < totalTime); }
    }

    public bool isComplete
    {
        get { return !mLoop && mCurrentTime >= totalTime; }
    } 

    public float totalTime
    {
        get
        {
            Int32 numFrames = mTextures.Length;
            return mStartTimes[numFrames - 1] + mDurations[numFrames - 1];
        }
    }
}
