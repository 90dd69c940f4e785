/// <summary>
/// Calls its delegate once after the delay, then asks the juggler to drop it.
/// </summary>
public class DelayedCall : EventDispatcher, IAnimatable
{
	public delegate void CallDelegate();

	private CallDelegate mCall;
	private float mTotalTime;
	private float mCurrentTime;

	public DelayedCall(CallDelegate call, float delay)
	{
		mCall = call;
		mTotalTime = delay;
	}

	public void advanceTime(float passedTime)
	{
		if (mCall == null)
			return;
		mCurrentTime += passedTime;
		if (mCurrentTime >= mTotalTime)
		{
			CallDelegate call = mCall;
			mCall = null;
			dispatchEventWith(GameEvents.REMOVE_FROM_JUGGLER);
			call();
		}
	}
}
