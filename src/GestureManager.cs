using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns mouse input and UI drag events into TouchInformation and feeds them to the registered
/// recognizers, in the order they were added.
/// </summary>
public class GestureManager : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Order matters: onTouch offers each touch to recognizers front to back, and the first one to
    /// recognize wins.
    /// </summary>
    private List<GestureRecognizer> _gestureRecognizers = new List<GestureRecognizer>();
    /// <summary>
    /// Set once a recognizer has claimed the current gesture; only a Began touch clears it again.
    /// </summary>
    private bool _isRecognized;
    public EventDispatcher eventDispatcher = new EventDispatcher();

    public bool mouseReleased;
    public Board board;

    private void start()
    {
        mouseReleased = true;
    }

    /// <summary>
    /// Sizes this layer to the board grid and parents it under the object named "Canvas". The false
    /// argument keeps local layout values rather than world position.
    /// </summary>
    public void init(Board _board)
    {
        board = _board;
        GetComponent<RectTransform>().sizeDelta = board.gridSizeLayer;
        // Requires a GameObject named "Canvas" in the scene; Find returns null otherwise and this
        // line throws.
        transform.SetParent(GameObject.Find("Canvas").transform, false);
    }


    /// <summary>
    /// Polls the mouse every frame, alongside the drag callbacks below.
    /// </summary>
    private void Update()
    {
        MakeDetectionMouseTouch();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        var touch = new TouchInformation();
        touch.phase = TouchPhase.Ended;
        touch.position = new Vector2(eventData.position.x, eventData.position.y);
        if (touch != null)
        {
            onTouch(touch);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        var touch = new TouchInformation();
        touch.phase = TouchPhase.Moved;
        touch.position = new Vector2(eventData.position.x, eventData.position.y);
        if (touch != null)
        {
            onTouch(touch);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        var touch = new TouchInformation();
        touch.phase = TouchPhase.Began;
        touch.position = new Vector2(eventData.position.x, eventData.position.y);
        if (touch != null)
        {
            onTouch(touch);
        }
    }

    /// <summary>
    /// Reseting all recognizers.
    /// </summary>
    private void startRecognize()
    {
        _isRecognized = false;
        foreach (var gestureRecognizer in _gestureRecognizers)
        {
            gestureRecognizer.start();
        }
    }

    /// <summary>
    /// Stopping all recognizers (as their job was done).
    /// </summary>
    private void stopRecognize()
    {
        _isRecognized = true;
        foreach (var gestureRecognizer in _gestureRecognizers)
        {
            gestureRecognizer.stop();
        }
    }

    protected virtual void MakeDetectionMouseTouch()
    {
        //  Делаем проверку Тачей или мышки 
        MakeDetectionMouse();
    }

    /// <summary>
    /// Function converting and sending mouse info to the process function.
    /// </summary>
    protected virtual void MakeDetectionMouse()
    {
        // Only the left button is read. The branch order means a frame's press is reported as
        // Began even while the button is held.
        TouchInformation touch = null;
        if (Input.GetMouseButtonDown(0))
        {
            touch = new TouchInformation();
            touch.phase = TouchPhase.Began;
            touch.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            touch = new TouchInformation();
            touch.phase = TouchPhase.Ended;
            touch.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        else if (Input.GetMouseButton(0))
        {
            touch = new TouchInformation();
            touch.phase = TouchPhase.Moved;
            touch.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        else
        {
            // No button activity this frame, so nothing is sent.
            touch = null;
        }

        if (touch != null)
        {
            onTouch(touch);
        }
    }

    /// <summary>
    /// Function converting and sending Touch info to the process function.
    /// </summary>
    public void onTouchDetection()
    {
        // Only the first touch is used; any extra fingers are ignored.
        if (Input.touchCount > 0)
        {
            var touch = TouchInformation.convert(Input.GetTouch(0));
            onTouch(touch);
        }
    }

    /// <summary>
    /// Adding new recognizer, will be called after its job is done to make it available for other actions.
    /// </summary>
    /// <param name="recognizer"></param>
    public void addGestureRecognizer(GestureRecognizer recognizer)
    {
        recognizer.gestureManager = this;
        _gestureRecognizers.Add(recognizer);
    }

    /// <summary>
    /// Touch info being processed here.
    /// </summary>
    /// <param name="touch"></param>
    public void onTouch(TouchInformation touch)
    {
        //  Проверяем на начало нажатия
        if (touch.phase == TouchPhase.Began)
        {
            //  В случае начала, проводим реинициализацию для начала чистого распознования
            startRecognize();
        }

        // Sending Touch to all active recognizers until one processed new information.
        if (!_isRecognized)
        {
            foreach (var gestureRecognizer in _gestureRecognizers)
            {
                // The check repeats inside the loop so that no recognizer after the winner sees
                // this touch.
                if (!_isRecognized)
                {
                    gestureRecognizer.process(touch);

                    if (gestureRecognizer.isRecognized)
                    {
                        _isRecognized = true;
                        // stopRecognize sets _isRecognized too and stops every recognizer,
                        // including the one that just won.
                        stopRecognize();
                        break;
                    }
                }
            }
        }
    }
}
