/*
 * Scales its object from half size to 1.5 over a one-second CustomTween added to the game's
 * juggler, then calls show, which does nothing. getPointValue evaluates a quadratic Bezier curve.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using Adic;

public class ExpObject: MonoBehaviour
{
    [Inject]
    MapBottomPanel mapBottomPanel;

    public float exp;

    private void Awake()
    {
        this.Inject();
        transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
    }



    void Start()
    {
        CustomTween t = new CustomTween(gameObject.transform, 1, null);
        t.ScaleTo(new Vector3(1.5f, 1.5f, 1.5f));
        t.onComplete = show;
        Singleton<GameManager>.Instance.juggler.add(t) ;
    }

    public void show(System.Object[] objects)
    {
    }

    /// <summary>
    /// For t=0.5, p0=(0,0), p1=(1,2) and p2=(2,0): x = 0.25*0 + 0.5*1 + 0.25*2 = 1 and y = 0.5*2 =
    /// 1, giving (1,1).
    /// </summary>
    public Vector2 getPointValue(float t, Vector2 p0, Vector2 p1, Vector2 p2)
    {
        Vector2 val = new Vector2 (
            x:(1 - t) * (1 - t) * p0.x + 2 * t * (1 - t) * p1.x + t * t * p2.x,
            y: (1 - t) * (1 - t) * p0.y + 2 * t * (1 - t) * p1.y + t * t * p2.y
        );
        return val;
    }

}
