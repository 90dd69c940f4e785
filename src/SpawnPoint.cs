/// <summary>
/// Spawn location where spawnX is the column and spawnY the row.
/// </summary>
public class SpawnPoint
{
	public int spawnX;

	public int spawnY;

	public SpawnPoint(int x, int y)
	{
		spawnX = x;
		spawnY = y;
	}
}
