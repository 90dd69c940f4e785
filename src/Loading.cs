/*
 * Loading screen that turns any pointer press on it into a global CLICK_LOADING event. The
 * dispatcher it uses is fetched from GameManager in init.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Adic;

public class Loading : BaseWindow, IPointerDownHandler
{
	private EventDispatcher eventDispatch;

	public void OnPointerDown (PointerEventData eventData)
	{
		eventDispatch.dispatchEventWith(GameEvents.CLICK_LOADING, false, null);
	}

	public override void Start()
	{
		
		base.Start();
	}

	public override void init(object[] prms)
	{
		base.init(prms);
		eventDispatch = Singleton<GameManager>.Instance._GlobalEventDispatcher;
	}
}
