/*
 * A boss level's life is the sum of its mission counts. makeDamage accumulates damage and BossLife
 * returns the remainder; other levels have zero life.
 */
using System.Collections.Generic;

public class BossManager
{
	public int life;

	public int damage;

	public BossManager(Board board)
	{
		if (board.CurrentLevel.type == BaseLevel.TYPE_BOSS)
		{
			List<MissionLevel> mission = board.CurrentLevel._Mission;
			foreach (MissionLevel missionLevel in mission)
			{
				this.life += missionLevel.Count;
			}
		}
	}

	public int BossLife()
	{
		return this.life - this.damage;
	}

	public void makeDamage(int count)
	{
		this.damage += count;
	}
}
