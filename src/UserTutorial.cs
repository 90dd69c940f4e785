using System;

/// <summary>
/// A tutorial a user has reached; run is set once it has been shown, so it never repeats.
/// </summary>
[Serializable]
public class UserTutorial
{
	public TutorialType type;
	public int id;
	public bool run;

	public UserTutorial()
	{
	}

	public UserTutorial(TutorialType type, int id)
	{
		this.type = type;
		this.id = id;
	}
}
