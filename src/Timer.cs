/// <summary>
/// Dispatches TIMER every delay (in milliseconds) of game time while running, adding one to
/// currentCount first. At a non-zero repeatCount it stops and dispatches TIMER_COMPLETE; a
/// repeatCount of 0 runs until stopped. It is moved on by GameManager's juggler.
/// </summary>
public class Timer : EventDispatcher, IAnimatable
{
	public static string TIMER = "timer";
	public static string TIMER_COMPLETE = "timerComplete";

	public int repeatCount;
	public int currentCount;

	private float mDelay;
	private float mElapsed;
	private Juggler mJuggler;

	public Timer(float delay, int repeatCount = 0)
	{
		mDelay = delay;
		this.repeatCount = repeatCount;
	}

	public bool running
	{
		get { return mJuggler != null; }
	}

	public void start()
	{
		if (mJuggler != null)
			return;
		mJuggler = GameManager.Instance.juggler;
		mJuggler.add(this);
	}

	public void stop()
	{
		if (mJuggler == null)
			return;
		mJuggler.remove(this);
		mJuggler = null;
	}

	public void reset()
	{
		stop();
		currentCount = 0;
		mElapsed = 0;
	}

	public void advanceTime(float passedTime)
	{
		mElapsed += passedTime * 1000f;
		while (running && mElapsed >= mDelay)
		{
			mElapsed -= mDelay;
			currentCount++;
			dispatchEventWith(TIMER);
			if (repeatCount > 0 && currentCount >= repeatCount)
			{
				stop();
				dispatchEventWith(TIMER_COMPLETE);
			}
		}
	}
}
