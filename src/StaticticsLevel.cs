/*
 * Counts combos, gems and boosters used during one level and hands them to the user's Statistics
 * in setStatistics; init must run first to set the board.
 */
using UnityEngine;

public class StaticticsLevel
{

    private Board board;

    public int countCombo;
    public int countGem;
    public int countBoosterUsed;


    public StaticticsLevel()
    {
    }

    public void init(Board _board)
    {
        board = _board;
        reset();
    }

    public void combo()
    {
        countCombo++;
    }

    public void gem()
    {
        countGem++;
    }

    public void boosterUsed()
    {
        countBoosterUsed++;
    }

    public void reset()
    {
        countCombo = 0;
        countGem = 0;
        countBoosterUsed = 0;
    }

    public void setStatistics()
    {

        Statistics stat = Singleton<GameManager>.Instance.User.statistics;

        // Only Expert mode reports time, passing the time elapsed to setMinTime.
        if (board.gameMode == GameMode.Expert)
        {
            int time = board._limitManager.TimePassed;
            stat.setMinTime(time);
        }

        stat.setCountBoosterUsed(countBoosterUsed);
        stat.setCountCombo(countCombo);
        stat.setCountGem(countGem);
    }
}
