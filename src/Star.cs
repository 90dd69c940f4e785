/*
 * Star widget with an entry animation. activate shows the star once and runs decreaseStar, which
 * shrinks, fades in and untilts the image, then plays a sound and blinks when it completes. The
 * active property only swaps between two sprites loaded from Resources.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Star : MonoBehaviour {
    public Image starImage;
    public bool bActive;

    public const float DECREASE_ANIMATION_DURATION = 0.3F;
    public const float BLINK_ANIMATION_DURATION = 0.25F;
    public ParticleSystem particleStar;

    /// <summary>
    /// Stars start hidden, and activate is what makes them visible.
    /// </summary>
    public virtual void Start() {
        bActive = false;
        gameObject.SetActive(false);
    }

    protected virtual void decreaseStar() {
        if (starImage) {
            // The image starts at 3x scale with 30% alpha and a 45-degree tilt. Over 0.3 s it
            // shrinks to 3/3.3 (about 0.91), fades to full alpha and turns back to the rotation
            // captured before the tilt.
            starImage.transform.localScale = new Vector3(3f, 3f);
            Color alpha = starImage.color;
            alpha.a = 0.3f;
            starImage.color = alpha;
            Quaternion rotation = starImage.transform.rotation;

            Sequence seq = DOTween.Sequence();
            starImage.transform.Rotate(new Vector3(0, 0, 45));

            seq.Append(starImage.transform.DOScale(starImage.transform.localScale.x / 3.3f, DECREASE_ANIMATION_DURATION));
            seq.Join(starImage.DOFade(1, DECREASE_ANIMATION_DURATION));
            seq.Join(starImage.transform.DOLocalRotateQuaternion(rotation, DECREASE_ANIMATION_DURATION));
            seq.OnComplete(blinkStar);
        }
    }

     protected void blinkStar() {
        Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_GET_STAR);

        if (starImage) {
            // Two yoyo loops fade the image to 0.2 alpha and back, about 0.5 s in total. The sound
            // plays even when there is no image.
            starImage.DOFade(0.2F, BLINK_ANIMATION_DURATION).SetLoops(2, LoopType.Yoyo);
        }
    }

    public void activate() {
        // bActive stops repeated calls from replaying the animation.
        if (bActive) return;

        bActive = true;
        gameObject.SetActive(true);
        if (starImage != null) starImage.gameObject.SetActive(true);
        decreaseStar();
    }

    public bool active {
        get {
            return bActive;
        }
        // Setting this neither shows the object nor animates it; it only changes the sprite and
        // the flag, and it requires starImage to be assigned.
        set {
            if (value) {
                starImage.sprite = Resources.Load("Materials/Star", typeof(Sprite)) as Sprite;
                bActive = true;
            } else {
                starImage.sprite = Resources.Load("Materials/StarClosed", typeof(Sprite)) as Sprite;

                bActive = false;
            }
        }
    }
}
