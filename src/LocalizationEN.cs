/// <summary>
/// A LocalizationManager subclass with an empty constructor and no members.
/// </summary>
public class LocalizationEN : LocalizationManager
{

	public LocalizationEN () 
	{

	}
}
