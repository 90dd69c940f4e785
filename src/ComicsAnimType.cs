/// <summary>
/// Comics animation kinds; Fade, valued 0, is the only one.
/// </summary>
public enum ComicsAnimType
{
	Fade
}
