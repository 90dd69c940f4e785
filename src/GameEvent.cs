using System.Collections.Generic;

/// This class is used per dispatched event; instances can be acquired/recycled just
/// through this class.
public class GameEvent
{
	/// <summary>
	/// Shared by every caller and never capped; it holds as many events as have been returned and
	/// not yet reused.
	/// </summary>
	static Stack<GameEvent> sEventPool = new Stack<GameEvent>();
	private EventDispatcher mTarget;
	private EventDispatcher mCurrentTarget;
	private string mType;
	private bool mBubbles;
	private bool mStopsPropagation;
	private bool mStopsImmediatePropagation;
	private object mData;

	/// <summary>
	/// A new instance starts with both stop flags false and no target.
	/// </summary>
	public GameEvent(string type, bool bubbles = false, object data = null) {mType = type; mBubbles = bubbles; mData = data;}
    
	public void stopPropagation() {
		mStopsPropagation = true;
	}
	
	public void stopImmediatePropagation() {
		// Immediate stop also sets the plain stop flag, so stopsPropagation is true whenever
		// stopsImmediatePropagation is.
		mStopsPropagation = mStopsImmediatePropagation = true;
	}
	
	public bool bubbles() {  return mBubbles; }

	public EventDispatcher target() { return mTarget; }

	public EventDispatcher currentTarget() { return mCurrentTarget; }

	public string type() { return mType; }
	
	public object data() { return mData; }

	// Internal Functions

	internal void setTarget(EventDispatcher value) { mTarget = value; }

	internal void setCurrentTarget(EventDispatcher value) { mCurrentTarget = value; }
	
	internal void setData(object value) { mData = value; }

	internal bool stopsPropagation() { return mStopsPropagation; }
	
	internal bool stopsImmediatePropagation() { return mStopsImmediatePropagation; }

	/// Creates an event object from a pool. This works just like creating a regular instance
	/// via constructor, only that this is faster.
	///
	/// If you acquire an event from this method, you MUST call <code>GameEvent.toPool()</code>
	/// when you are done with it. Furthermore, you may no longer reference this instance after
	/// calling <code>toPool</code>! An instance may be acquired and returned multiple times,
	/// and at each time it must not be referenced anymore.
	/// 
	/// If you use events in conjunction with the EventDispatcher, you can just use the
	/// regular <code>dispatchEvent(new GameEvent())</code> method. The dispatcher will handle
	/// recycling the instances for you.
	public static GameEvent fromPool(string type, bool bubbles = false, object data = null)
	{        
		if (sEventPool.Count > 0) {
			// Reset clears the stop flags and targets left over from the instance's previous use.
			return (sEventPool.Pop()).reset(type, bubbles, data);
		}        
		return new GameEvent(type, bubbles, data);
	}

	/// Stores an event object in the event pool for recycling. The event should not
	/// be referenced when calling this method!
	public static void toPool(GameEvent Event)
	{
		// Dropping these references keeps pooled events from holding data and dispatchers alive;
		// type, bubbles and stop flags stay until fromPool resets them.
		Event.mData = Event.mTarget = Event.mCurrentTarget = null;
		sEventPool.Push(Event);
	}

	/// Resets an event object to its initial state.
	public GameEvent reset(string type, bool bubbles = false, object data = null)
	{
		mType = type;
		mBubbles = bubbles;
		mData = data;
		mTarget = mCurrentTarget = null;
		mStopsPropagation = mStopsImmediatePropagation = false;
		return this;
	}
}
