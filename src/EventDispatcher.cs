using System.Collections.Generic;

/// <summary>
/// Keeps listeners per event type and calls them when an event of that type is dispatched.
/// Events come from the GameEvent pool and go back to it after the listeners ran, so a listener
/// must not keep the event.
/// </summary>
public class EventDispatcher
{
	public delegate void EventDelegate(GameEvent e);

	private Dictionary<string, List<EventDelegate>> mEventListeners = new Dictionary<string, List<EventDelegate>>();

	/// <summary>
	/// A listener already registered for the type is not added twice.
	/// </summary>
	public void addEventListener(string type, EventDelegate listener)
	{
		List<EventDelegate> listeners;
		if (!mEventListeners.TryGetValue(type, out listeners))
		{
			listeners = new List<EventDelegate>();
			mEventListeners[type] = listeners;
		}
		if (!listeners.Contains(listener))
			listeners.Add(listener);
	}

	/// <summary>
	/// Delegates are compared by target and method, so a new delegate for the same method removes it.
	/// </summary>
	public void removeEventListener(string type, EventDelegate listener)
	{
		List<EventDelegate> listeners;
		if (mEventListeners.TryGetValue(type, out listeners))
			listeners.Remove(listener);
	}

	/// <summary>
	/// Null removes the listeners of every type.
	/// </summary>
	public void removeEventListeners(string type = null)
	{
		if (type == null)
			mEventListeners.Clear();
		else
			mEventListeners.Remove(type);
	}

	public bool hasEventListener(string type)
	{
		List<EventDelegate> listeners;
		return mEventListeners.TryGetValue(type, out listeners) && listeners.Count > 0;
	}

	/// <summary>
	/// The listeners run over a copy of the list, so they may add and remove listeners meanwhile.
	/// </summary>
	public void dispatchEvent(GameEvent e)
	{
		List<EventDelegate> listeners;
		if (!mEventListeners.TryGetValue(e.type(), out listeners) || listeners.Count == 0)
			return;
		if (e.target() == null)
			e.setTarget(this);
		e.setCurrentTarget(this);
		foreach (EventDelegate listener in listeners.ToArray())
		{
			listener(e);
			if (e.stopsImmediatePropagation())
				break;
		}
	}

	public void dispatchEventWith(string type, bool bubbles = false, object data = null)
	{
		if (!hasEventListener(type))
			return;
		GameEvent e = GameEvent.fromPool(type, bubbles, data);
		dispatchEvent(e);
		GameEvent.toPool(e);
	}
}
