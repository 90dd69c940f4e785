/*
 * Plays a sprite sequence on a UI Image, frame by frame, as elapsed time is fed to advanceTime.
 * init turns the textures into MovieClipFrame entries that share one duration and have
 * back-to-back start times. advanceTime adds time, steps through frames and swaps the sprite when
 * the frame changes. At the last frame, or at endloopFrame while looping, it wraps to
 * startLoopFrame and resets that frame's start time to zero. It reports completion through
 * eventDispatcher with COMPLETE or COMPLETE_LOOP.
 */
using UnityEngine;

using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MovieClipLoop : MonoBehaviour, IAnimatable
{
    public Image spriteRenderer;
    public Sprite[] textures;

    protected MovieClipFrame[] _frames;

    protected float _defaultFrameDuration;
    protected float _currentTime;
    protected int _currentFrameID;
    protected bool _loop;
    protected bool _playing;
    
    public bool isSetNativeSize;
    public static string COMPLETE="Complete";
    public static string COMPLETE_LOOP="CompleteLoop";

    public EventDispatcher eventDispatcher;

    public int startLoopFrame;
    public int endloopFrame;

    public bool onStart;

    public void Start()
    {
        // With onStart set, the clip starts itself at 16 fps and registers with the GameManager's
        // juggler.
        if (onStart)
        {
            init(16);
            Singleton<GameManager>.Instance.juggler.add(this);
        }
    }
    public void setTextures(Sprite[] _textures)
    {
        if(_textures !=null)
        {
            textures = _textures;
        }
    }
    public void ChangeFrame(Sprite sprite, int index)
    {
        textures[index] = sprite;
    }
    public void SetFirstFrame()
    {
        spriteRenderer.sprite = textures[0];
    }
    public void SetNativeSize()
    {
        spriteRenderer.SetNativeSize();

    }
    public void init(int fps)
    {

        // A zero or negative rate returns at once, so no frames or dispatcher are created.
        if (fps <= 0)
            return;

        var numFrames = textures.Length;
        eventDispatcher = new EventDispatcher();
        // At 16 fps each frame lasts 1/16 = 0.0625 seconds.
        _defaultFrameDuration = 1.0f / fps;
        _loop = true;
        _playing = true;
        _currentTime = 0.0f;
        _currentFrameID = 0;
        _frames = new MovieClipFrame[numFrames];

        for (int i = 0; i < numFrames; ++i){
            
            // Frame i starts at duration * i, so at 16 fps frame 2 starts at 0.125 seconds.
            _frames[i] = new MovieClipFrame(textures[i], _defaultFrameDuration, _defaultFrameDuration * i);
            
        }
    }
    public void changeStartLoopFrame(int frame)
    {
        
        // Shifts start times so the given frame starts at 0 and later frames follow it; earlier
        // frames keep their old times. With frame 3 at 0.0625 s, frame 3 starts at 0 and frame 4
        // at 0.0625.
        for (int i = 0; i < (numFrames-frame); ++i){
            _frames[i + frame].startTime = _defaultFrameDuration * i;
        }
    }
    public void advanceTime(float passedTime)
    {
        if (!_playing) return;
        
        MovieClipFrame frame = _frames[_currentFrameID];
        // An exact match at the end (or at the end of endloopFrame while looping) wraps to
        // startLoopFrame before any time is added.
        if (_currentTime == totalTime || (_loop && endloopFrame > 0 && _currentFrameID == endloopFrame && _currentTime == frame.endTime))
        {
            // Looping restarts at startLoopFrame and shows it at once; a finished non-looping clip
            // ignores further time.
            if (_loop)
            {
                _currentTime = 0.0f;
                _currentFrameID = startLoopFrame;
                changeStartLoopFrame(startLoopFrame);
                frame = _frames[startLoopFrame];
                setFrame(frame.texture);
            } else{
                return;
            }
            
        }
        // The last frame that may be reached is the final texture, or endloopFrame when looping
        // with endloopFrame above zero.
        var maxFrame = (textures.Length - 1);
        if(_loop&&endloopFrame>0)
        {
            maxFrame = endloopFrame;
        }
        var  lastFrame  = false;
        var prevFrame = _currentFrameID;
        while (_currentTime + passedTime >= frame.endTime){
            // This is the time still left in the current frame: with start 0.125, duration 0.0625
            // and _currentTime 0.15, 0.0375 remains.
            float restTimeInFrame = frame.duration - _currentTime + frame.startTime;
            passedTime -= restTimeInFrame;
            _currentTime = frame.startTime + frame.duration;
            if (_currentFrameID == maxFrame)
            {
                // When COMPLETE has a listener, the index stays on maxFrame. The event fires and
                // the leftover time goes to a new call, whose opening check wraps the clip or
                // stops it.
                if (eventDispatcher.hasEventListener(COMPLETE))
                {
                    lastFrame  = true;
                }
                else
                { 
                    // With no COMPLETE listener, a looping clip wraps to startLoopFrame and sends
                    // COMPLETE_LOOP, while a non-looping clip returns early.
                    if(_loop)
                    {
                        _currentTime = 0.0f;
                        _currentFrameID = startLoopFrame;
                        changeStartLoopFrame(startLoopFrame);
                        eventDispatcher.dispatchEventWith(COMPLETE_LOOP, false, null);
                    }
                    else
                    {
                        return;
                    }
                }
                   
            }
            else { 
                _currentFrameID++;
            }
            frame = _frames[_currentFrameID];
            if(lastFrame)
            {
                setFrame(frame.texture);
                eventDispatcher.dispatchEventWith(COMPLETE, false, null);
                advanceTime(passedTime);
                return;
            }
        }
        // The sprite is reassigned only when the frame index changed during this call.
        if(prevFrame != _currentFrameID)
            setFrame(_frames[_currentFrameID].texture);
        _currentTime += passedTime;
    }
    void setFrame(Sprite texture)
    {
        spriteRenderer.sprite = texture;
        if(isSetNativeSize)
            spriteRenderer.SetNativeSize();
    }
    /// <summary>
    /// Total time is the end of the last frame. Ten frames at 0.0625 give 0.625; after rebasing at
    /// frame 3, frame 9 starts at 0.375, giving 0.4375.
    /// </summary>
    public float totalTime
    {
        get
        {
            MovieClipFrame lastFrame = _frames[_frames.Length - 1];
            return lastFrame.startTime + lastFrame.duration;
        }
    }
    public void play()
    {
        _playing = true;
    }
    public void pause()
    {
        _playing = false;
    }
    public int numFrames  {
        get { return textures.Length; }
    }
    public bool isPlaying {
        get {
            // A looping clip counts as playing while unpaused; otherwise it plays only until time
            // reaches totalTime.
            if (_playing)
                return _loop || _currentTime < totalTime;
            else
                return false;
        }
    }
    public bool isComplete{
        get { return !_loop && _currentTime >= totalTime; }
    }
    public bool Loop
    {
        get { return _loop; }
        set { _loop = value; }
    }

}
