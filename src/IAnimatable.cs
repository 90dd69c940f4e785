/// <summary>
/// An object that the Juggler moves on by the seconds passed.
/// </summary>
public interface IAnimatable
{
	void advanceTime(float passedTime);
}
