/*
 * Base popup window. Awake puts it at z -3000 and half scale, and OnActivated fades the backdrop
 * in, plays the open sound and tweens the scale up to 1. OnDeactivated tweens it back to half
 * scale, and OnAnimationOutEnd then hides or destroys it. Call init first, since it deactivates
 * the object and clears the visibility flag that OnActivated checks.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BaseWindow : MonoBehaviour
{
	private const float OPEN_POPUP_DURATION = 0.7f;

	private const float CLOSE_POPUP_DURATION = 0.5f;

	public Image fade;

	public string soundOpenName = SoundManager.SOUND_WINDOW_OPEN;

	public string soundCloseName = SoundManager.SOUND_WINDOW_OPEN;

	/// <summary>
	/// Starts true, so subclass button handlers, which act only while it is false, ignore clicks
	/// until the open tween completes. Each handler sets it back to true so it takes one press
	/// only.
	/// </summary>
	protected bool isPressButton = true;

	public float WindowYStartPosition;

	/// <summary>
	/// Makes OnActivated and OnDeactivated run their open and close sequences once per showing.
	/// </summary>
	private bool isVisible;

	public Action onHide;

	public bool hide;

	public GameObject scaleGameobject;

	public virtual void Awake()
	{
		if (scaleGameobject == null)
		{
			scaleGameobject = gameObject;
		}
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -3000f);
		// Half scale is the starting point that OnAnimationIn grows to 1 and OnAnimationOut
		// returns to.
		scaleGameobject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
	}

	public virtual void Start()
	{
	}

	public void soundOpen()
	{
		Singleton<GameManager>.Instance._soundManager.playSound(soundOpenName);
	}

	public void soundClose()
	{
		Singleton<GameManager>.Instance._soundManager.playSound(soundCloseName);
	}

	public virtual void OnAnimationIn()
	{
		DOTween.To(() => scaleGameobject.transform.localScale, delegate(Vector3 x)
		{
			scaleGameobject.transform.localScale = x;
		}, new Vector3(1f, 1f, 1f), OPEN_POPUP_DURATION).SetEase(Ease.OutBounce).OnComplete(OnAnimationInEnd);
	}

	public virtual void OnAnimationOut()
	{
		DOTween.To(() => scaleGameobject.transform.localScale, delegate(Vector3 x)
		{
			scaleGameobject.transform.localScale = x;
		}, new Vector3(0.5f, 0.5f, 0.5f), CLOSE_POPUP_DURATION).SetEase(Ease.InCirc).OnComplete(OnAnimationOutEnd);
	}

	public void OnActivated()
	{
		gameObject.SetActive(true);
		if (!isVisible)
		{
			isVisible = true;
			if (fade != null)
			{
				Color color = fade.color;
				// The color's alpha goes to 1 and an instant CrossFadeAlpha to 0 follows, so the
				// fade always starts from zero, however it was left.
				color.a = 1f;
				fade.color = color;
				fade.CrossFadeAlpha(0f, 0f, ignoreTimeScale: true);
				fade.CrossFadeAlpha(0.3f, OPEN_POPUP_DURATION, ignoreTimeScale: false);
			}
			soundOpen();
			OnAnimationIn();
			OnShow();
		}
		// Runs even when the window is already visible, so calling this again brings the window to
		// the front.
		transform.SetAsLastSibling();
	}

	public void OnDeactivated(bool force = false)
	{
		// With force, close and the end-of-close handling run right away instead of waiting for
		// the scale-down tween.
		if (force)
		{
			close();
			OnAnimationOutEnd();
		}
		if (isVisible)
		{
			if (fade != null)
			{
				fade.CrossFadeAlpha(0f, CLOSE_POPUP_DURATION, ignoreTimeScale: false);
			}
			OnAnimationOut();
			close();
		}
		isVisible = false;
	}

	public virtual void OnShow()
	{
	}

	public virtual void OnHide()
	{
	}

	protected virtual void OnAnimationInEnd()
	{
		Singleton<GameManager>.Instance._GlobalEventDispatcher.dispatchEventWith(GameEvents.SHOW_PANEL);
		if (fade != null)
		{
			fade.gameObject.SetActive(true);
		}
		// Buttons unlock only here, after SHOW_PANEL is dispatched, so clicks during the bounce
		// are ignored.
		initListener();
	}

	public virtual void init(params object[] prms)
	{
		gameObject.SetActive(false);
		isVisible = false;
	}

	public virtual void initListener()
	{
		isPressButton = false;
	}

	public virtual void removeListener()
	{
	}

	public virtual void close()
	{
		removeListener();
		soundClose();
	}

	public virtual void OnAnimationOutEnd()
	{
		// With hide set, the object is kept for reuse. Otherwise Destroy takes effect at the end
		// of the frame, so the callbacks and the event below still run.
		if (hide)
		{
			gameObject.SetActive(false);
		}
		else
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		if (onHide != null)
		{
			onHide();
		}
		OnHide();
		Singleton<GameManager>.Instance._GlobalEventDispatcher.dispatchEventWith(GameEvents.CLOSE_PANEL);
	}
}
