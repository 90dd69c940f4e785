/*
 * Classifies a drag as a four-way swipe: after the base update, the begin-to-end offset must pass
 * a squared-length limit that is stricter for diagonal drags, and a passing drag sets
 * _isRecognized and dispatches "swipe" with both points and a compass letter.
 */
using UnityEngine;

public class CartesianSwipeGestureRecognizer : GestureRecognizer {

    private int _swipeMinDistance = 5;
    private int _ambigiousSwipeMiniDistance = 50;

    protected override void processTouchMove(TouchInformation touch) {
        GestureObject obj = null;
        base.processTouchMove(touch);
        if(_beginTarget != null) {
            Vector3 dif = _endPoint - _beginPoint;
            if(canRecognizeAsSwipe(dif)) {
                _isRecognized = true;
                obj = new GestureObject();
                obj.beginPoint = _beginPoint;
                obj.endPoint = _endPoint;

                // The larger axis decides the direction, and ties go to the horizontal branch; a
                // positive y offset yields "S".
                if(Mathf.Abs(dif.y) > Mathf.Abs(dif.x)) {
                    if(dif.y > 0) {
                        obj.swipeDirection = "S";
                    } else {
                        obj.swipeDirection = "N";
                    }
                } else {
                    if(dif.x > 0) {
                        obj.swipeDirection = "E";
                    } else {
                        obj.swipeDirection = "W";
                    }
                }
                _gestureManager.eventDispatcher.dispatchEventWith("swipe", false, obj);
            }
        }
    }

    private bool canRecognizeAsSwipe(Vector3 move) {
        // Both limits are compared with sqrMagnitude: a (3,4) drag has ratio 0.75, lands in the
        // diagonal band, and 25 is not above 50, so it is rejected.
        float ratio = Mathf.Abs(move.x/move.y);
        if(ratio > 0.5 && ratio < 2) {
            return move.sqrMagnitude > _ambigiousSwipeMiniDistance;
        }

        return move.sqrMagnitude > _swipeMinDistance;
    }
}
