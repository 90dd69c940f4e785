/*
 * Base gesture recognizer that a GestureManager feeds with touches. process sends each touch, by
 * phase, to overridable begin, move and end handlers until the recognizer is marked recognized.
 * The begin handler records the start point and finds the board gem under the touch, while move
 * and end only track the latest position. start clears the recognized flag, and stop sets it and
 * drops both targets, so touches arriving between stop and the next start are ignored.
 */
using UnityEngine;

public class GestureRecognizer
{
    protected Vector3 _beginPoint;
    protected BaseGemObject _beginTarget;

    protected Vector3 _endPoint;

    protected EventDispatcher _endTarget;
    protected bool _isRecognized;
    protected GestureManager _gestureManager;

    public bool isRecognized
    {
        get { return _isRecognized; }
    }

    public GestureManager gestureManager
    {
        set { _gestureManager = value; }
    }

    public void process(TouchInformation info)
    {
        if (_isRecognized)
        {
            return;
        }

        if (info.phase == TouchPhase.Began)
        {
            processTouchBegin(info);
        }

        if (info.phase == TouchPhase.Moved)
        {
            processTouchMove(info);
        }

        if (info.phase == TouchPhase.Ended)
        {
            processTouchEnd(info);
        }
    }

    protected virtual void processTouchBegin(TouchInformation touch)
    {
        _beginPoint = touch.position;
        // Needs gestureManager to be assigned first. When several gems report a hit, the last one
        // scanned becomes the target.
        foreach (GridElement item in _gestureManager.board.gemArray)
        {
            if (item != null)
            {
                if (item.baseObject.TestTouch(touch))
                {
                    _beginTarget = item.baseObject;
                }
            }
        }
    }

    protected virtual void processTouchMove(TouchInformation touch)
    {
        _endPoint = touch.position;
    }

    protected virtual void processTouchEnd(TouchInformation touch)
    {
        _endPoint = touch.position;
    }

    /// <summary>
    /// Stops.
    /// </summary>
    public void stop()
    {
        _isRecognized = true;
        _beginTarget = null;
        _endTarget = null;
    }

    /// <summary>
    /// Starts.
    /// </summary>
    public void start()
    {
        _isRecognized = false;
    }
}
