/// <summary>
/// A panel that a collected piece flies to; it is told when the piece arrives.
/// </summary>
public interface ICollectObject
{
	void collectObjectComplete();
}
