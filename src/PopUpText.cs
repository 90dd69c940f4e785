using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a "+value" popup. It scales from half size to full with easeOutBack in 0.5 seconds, waits
/// 0.5 seconds through the game juggler, shrinks to zero in 0.5 seconds and then destroys its own
/// object.
/// </summary>
public class PopUpText : MonoBehaviour
{
    public Text text;

    public void Awake()
    {
        // Half scale set in Awake is the starting point for the grow tween in show.
        this.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
    }
    public void show(float value)
    {
        text.text = "+" + value.ToString();
        CustomTween tween = new CustomTween(this.transform, 0.5f, "easeOutBack");
        tween.ScaleTo(Vector3.one);
        tween.onComplete = delegate (object[] param) {

            Singleton<GameManager>.Instance.juggler.delayCall(delegate () {

                CustomTween tween2 = new CustomTween(this.transform, 0.5f, null);
                tween2.ScaleTo(Vector3.zero);
                tween2.onComplete = delegate (object[] param2)
                {
                    Destroy(this.gameObject);
                };
                Singleton<GameManager>.Instance.juggler.add(tween2);
            
            }, 0.5f);
        };
        Singleton<GameManager>.Instance.juggler.add(tween);
    }
}
