/// <summary>
/// Loading stages from None to Map, valued 0 to 4 in order.
/// </summary>
public enum LoadState
{
	None,
	FBlogin,
	ParseData,
	Loading,
	Map
}
