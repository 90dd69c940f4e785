using UnityEngine;

/// <summary>
/// Scales its target to the ScaleTo value over its time, driven by the juggler, then calls
/// onComplete. "easeOutBack" overshoots a little; any other transition is linear.
/// </summary>
public class CustomTween : EventDispatcher, IAnimatable
{
	public delegate void CompleteDelegate(object[] param);

	public CompleteDelegate onComplete;

	private Transform mTarget;
	private float mTotalTime;
	private float mCurrentTime;
	private string mTransition;
	private Vector3 mStartScale;
	private Vector3 mEndScale;
	private bool mStarted;

	public CustomTween(Transform target, float time, string transition)
	{
		mTarget = target;
		mTotalTime = time;
		mTransition = transition;
		mEndScale = target.localScale;
	}

	public void ScaleTo(Vector3 scale)
	{
		mEndScale = scale;
	}

	public void advanceTime(float passedTime)
	{
		if (!mStarted)
		{
			mStarted = true;
			mStartScale = mTarget.localScale;
		}
		mCurrentTime = Mathf.Min(mTotalTime, mCurrentTime + passedTime);
		float ratio = mTotalTime > 0 ? mCurrentTime / mTotalTime : 1f;
		if (mTarget)
			mTarget.localScale = Vector3.LerpUnclamped(mStartScale, mEndScale, transition(ratio));
		if (ratio >= 1f)
		{
			dispatchEventWith(GameEvents.REMOVE_FROM_JUGGLER);
			if (onComplete != null)
				onComplete(null);
		}
	}

	private float transition(float ratio)
	{
		if (mTransition == "easeOutBack")
		{
			float s = 1.70158f;
			float invRatio = ratio - 1f;
			return invRatio * invRatio * ((s + 1f) * invRatio + s) + 1f;
		}
		return ratio;
	}
}
