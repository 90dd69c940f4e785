/// <summary>
/// NoviceSwap is the value of a profile that has not chosen a mode yet, so the first Start shows
/// the mode chooser; None is the same "no mode" value.
/// </summary>
public enum GameMode
{
	NoviceSwap = 0,
	None = 0,
	Casual,
	Relax,
	Expert
}
