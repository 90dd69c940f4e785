/*
 * Carries level-session data between screens: which level, episode and type is played, plus
 * results such as reward and stars.
 */
using UnityEngine;

public class GameCache
{
    
    public int level;
    public string type;
    public int episode;
    public bool newLevel = false;
    public bool openNewEpisode = false;
    public int reward;
    public int stars;
	public int comicsID;
	public int coinsGameRoom;
	
    
    public GameCache()
    {
        
    }
    
    /// <summary>
    /// Clears results and flags but keeps level, type, episode and coinsGameRoom.
    /// </summary>
    public void reset()
    {
        reward = 0;
        newLevel = false;
		comicsID = 0;
		stars = 0;
		openNewEpisode = false;
    }

	/// <summary>
	/// Replaying clears only reward and stars; the new-level and episode flags are kept.
	/// </summary>
	public void resetReplay()
	{
		reward = 0;
        stars = 0;
	}
}
