/*
 * Stores a level's best score. SetScoreMax replaces it only with a strictly higher value, so a
 * score of 500 stays after 400 is offered.
 */
using UnityEngine;

public class LevelScore
{
    public int _Level;
    public float Score;

    public LevelScore()
    {
    }

    public LevelScore(int level = 0, float score = 0f)
    {
        _Level = level;
        Score = score;
    }

    public void SetScoreMax(float _score)
    {
        if ( Score < _score)
        {
            Score = _score;
        }
    }
}
