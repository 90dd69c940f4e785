/*
 * Connects the injected gesture manager to a board and routes "swipe" events from a new
 * CartesianSwipeGestureRecognizer to onSwipe, which does nothing; init needs _gestureManager,
 * which the Inject call in Start fills.
 */
using UnityEngine;

using DG.Tweening;
using Adic;

public class GameController : MonoBehaviour {

    [Inject] public GestureManager _gestureManager;

    private Board board;

    public void init(Board _board) {
        _gestureManager.init(_board);
        _gestureManager.addGestureRecognizer(new CartesianSwipeGestureRecognizer());
        _gestureManager.eventDispatcher.addEventListener("swipe", onSwipe);
    }

    void Start () {
        this.Inject();
    }

    void onSwipe(GameEvent _event) {
    }
}
