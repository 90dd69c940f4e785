/*
 * Holds IAnimatable objects and advances each of them by the time passed to advanceTime. add
 * subscribes onRemove to REMOVE_FROM_JUGGLER on dispatchers, so DelayedCall and CustomTween drop
 * out by dispatching it, and remove unsubscribes.
 */
using System.Collections.Generic;

/// <summary>
/// Moves its animatables on each frame. An object removed while the juggler runs is not moved
/// again; dispatchers leave by dispatching REMOVE_FROM_JUGGLER.
/// </summary>
public class Juggler
{
	private List<IAnimatable> mObjects = new List<IAnimatable>();

	public void add(IAnimatable obj)
	{
		if (obj == null || mObjects.Contains(obj))
			return;
		mObjects.Add(obj);
		EventDispatcher dispatcher = obj as EventDispatcher;
		if (dispatcher != null)
			dispatcher.addEventListener(GameEvents.REMOVE_FROM_JUGGLER, onRemove);
	}

	public void remove(IAnimatable obj)
	{
		if (obj == null)
			return;
		mObjects.Remove(obj);
		EventDispatcher dispatcher = obj as EventDispatcher;
		if (dispatcher != null)
			dispatcher.removeEventListener(GameEvents.REMOVE_FROM_JUGGLER, onRemove);
	}

	public DelayedCall delayCall(DelayedCall.CallDelegate call, float delay)
	{
		DelayedCall delayedCall = new DelayedCall(call, delay);
		add(delayedCall);
		return delayedCall;
	}

	public void advanceTime(float time)
	{
		// Looping over a copy lets callbacks add or remove objects during the pass: an object
		// removed earlier fails Contains and is skipped, and an added one waits for the next call.
		foreach (IAnimatable obj in mObjects.ToArray())
		{
			if (!mObjects.Contains(obj))
				continue;
			UnityEngine.Object unityObject = obj as UnityEngine.Object;
			// A destroyed Unity object equals null under Unity's comparison and is dropped, while
			// a plain C# animatable casts to a null reference and is advanced.
			if (unityObject != null || (object)unityObject == null)
				obj.advanceTime(time);
			else
				mObjects.Remove(obj);
		}
	}

	private void onRemove(GameEvent e)
	{
		remove(e.target() as IAnimatable);
	}
}
