/*
 * On pointer down the object plays a sound and runs a short squash-and-stretch scale sequence, and
 * the click event fires near the end of that sequence rather than on release. Start adds an
 * EventTrigger component at runtime that carries both listeners. _isAnimationComplete is set while
 * the sequence runs and works as a busy flag, so a new press has no effect until the sequence
 * finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

/**
 * Класс кнопки которая играет звук, меняет маштаб при нажатии
 */
public class ButtonSound : MonoBehaviour
{
	protected bool _isAnimationComplete = false;

	public string soundName = SoundManager.SOUND_BUTTON_DEFAULT;

	/// <summary>
	/// Same effect as RemoveAllListener below.
	/// </summary>
	public void ClearAllListener()
	{
		this.m_OnClick.RemoveAllListeners();
	}

	/// <summary>
	/// FormerlySerializedAs keeps values saved under the old field name onClick; the onClick
	/// property exposes the same event.
	/// </summary>
	[FormerlySerializedAs("onClick")] [SerializeField] public Button.ButtonClickedEvent m_OnClick = new Button.ButtonClickedEvent();
	public Button.ButtonClickedEvent onClick => m_OnClick;

	public bool isActive = false;

    public void RemoveAllListener()
    {
        m_OnClick.RemoveAllListeners();
    }

    private void Awake()
	{
		_isAnimationComplete = false;
		isActive = true;
	}
	// Use this for initialization
	void Start()
	{
		_isAnimationComplete = false;
		
		EventTrigger trigger;
		EventTrigger.Entry entry;
		trigger = this.gameObject.AddComponent<EventTrigger>();
		entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerDown;
		entry.callback.AddListener((eventData) => { onSound(); });
		entry.callback.AddListener((eventData) => { onJellyButton(); });
		trigger.triggers.Add(entry);
	}

	private void onJellyButton()
	{
		
		// Presses while a sequence runs or while isActive is false are dropped. The sound listener
		// checks only isActive, so a busy but active button still plays its sound.
		if (_isAnimationComplete || !isActive)
		{
			return;
		}

		_isAnimationComplete = true;
		float timeAnimScale = 0.6f;
		float animScaleX = 0.7f;
		float animScaleY = 1.2f;
		
		// Killing tweens on the transform first stops a leftover scale tween from fighting this
		// sequence.
		DOTween.Kill(gameObject.transform);
		Vector3 currentScale = transform.localScale;
		Sequence seq = DOTween.Sequence();
		// Each step offsets the starting scale by a factor times 1.2 × 0.7 = 0.84. The first step
		// adds 0.167 × 0.84 ≈ 0.14 to x and takes 0.092 × 0.84 ≈ 0.077 from y over 0.06 seconds,
		// and the whole sequence lasts about 0.36 seconds.
		seq.Append(gameObject.transform.DOScale(new Vector3(currentScale.x + 0.167f * animScaleY * animScaleX, currentScale.y + -0.092f * animScaleY * animScaleX, currentScale.z), 0.1f * timeAnimScale).SetEase(Ease.InBack));
		seq.Append(gameObject.transform.DOScale(new Vector3(currentScale.x + 0.103f * animScaleY * animScaleX, currentScale.y + -0.046f * animScaleY * animScaleX, currentScale.z), 0.065f * timeAnimScale).SetEase(Ease.Linear));
		seq.Append(gameObject.transform.DOScale(new Vector3(currentScale.x + -0.128f * animScaleY * animScaleX, currentScale.y + 0.13f * animScaleY * animScaleX, currentScale.z), 0.1f * timeAnimScale).SetEase(Ease.Linear));
		seq.Append(gameObject.transform.DOScale(new Vector3(currentScale.x + -0.166f * animScaleY * animScaleX, currentScale.y + 0.201f * animScaleY * animScaleX, currentScale.z), 0.065f * timeAnimScale).SetEase(Ease.Linear));
		seq.Append(gameObject.transform.DOScale(new Vector3(currentScale.x + 0.008f * animScaleY * animScaleX, currentScale.y + -0.01f * animScaleY * animScaleX, currentScale.z), 0.1f * timeAnimScale).SetEase(Ease.Linear));
		// onPress fires after the sixth step, before the scale returns, so the click event lands
		// while the button is still moving.
		seq.Append(gameObject.transform.DOScale(new Vector3(currentScale.x + 0.072f * animScaleY * animScaleX, currentScale.y + -0.098f * animScaleY * animScaleX, currentScale.z), 0.065f * timeAnimScale).SetEase(Ease.Linear).OnComplete(onPress));
		seq.Append(gameObject.transform.DOScale(currentScale, 0.1f * timeAnimScale).SetEase(Ease.Linear).OnComplete(onCompleteAnimation));
		seq.Play();
	}

	private void onSound(){
		
		if(isActive){
            Singleton<GameManager>.Instance._soundManager.playSound(soundName);
        }
	}

    private void onPress(){
        
        // No click if the object was disabled or isActive was cleared while the sequence ran.
        if(this.isActiveAndEnabled && isActive)
        {
            m_OnClick.Invoke();
        }
	}

	private void onCompleteAnimation()
	{
		_isAnimationComplete = false;
    }

	public void OnDestroy()
	{
		// Stops any running scale sequence on this transform when the object goes away.
		DOTween.Kill(gameObject.transform);
	}
}
