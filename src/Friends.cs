/*
 * Keeps the player's friends who use the app apart from those who can be invited, and answers
 * queries over the app friends by id, level score, episode and current level. Id lookups go
 * through GetFriendAppByID, which caches the last match in CurrentFriend so that a repeated lookup
 * of the same id skips the list scan. Level queries treat a score above zero as having played the
 * level, and they rely on User.GetScore, which reads the scores for the game manager's current
 * level type.
 */
using System.Collections.Generic;

public class Friends
{
    public User CurrentFriend;
    public List<User> FriendsApp;
    public List<User> FriendsInvitable;

    public Friends()
    {
        FriendsApp = new List<User>();
        FriendsInvitable = new List<User>();
    }

    /// <summary>
    /// Replaces the friend's whole score list rather than merging into it, and ignores unknown ids.
    /// </summary>
    public void SetFriendScoreList(string fbID, List<LevelScore> levelScore)
    {
        User user = GetFriendAppByID(fbID);
        if (user != null)
            user.LevelScoreList = levelScore;
    }

    public void SetCurrentLevel(string fbID, int _currentLevel)
    {
        User user = GetFriendAppByID(fbID);
        if (user != null)
            user.CurrentLevel = _currentLevel;
    }

    /// <summary>
    /// Checks the cached CurrentFriend first, then scans FriendsApp and caches the first match;
    /// when no friend has the id it returns null and leaves the cache unchanged.
    /// </summary>
    public User GetFriendAppByID(string fbID)
    {
        if (CurrentFriend != null)
        {
            if (CurrentFriend.id == fbID)
            {
                return CurrentFriend;
            }
        }

        foreach (User u in FriendsApp)
        {
            if (u.id == fbID)
            {
                CurrentFriend = u;
                return CurrentFriend;
            }
        }

        return null;
    }

    public List<User> GetFriendAppByLevel(int level)
    {
        List<User> friends = new List<User>();
        foreach (User u in FriendsApp)
        {
            // GetScore is called with the default episode id of zero, so fair-type scores are read
            // from episode 0's list.
            if (u.GetScore(level) > 0)
            {
                friends.Add(u);
            }
        }
        return friends;
    }

    //returns all friends who came to the current episode episodeID
    public List<User> GetFriendAppByEpisode(int episodeID)
    {
        List<User> friends = new List<User>();
        foreach (User u in FriendsApp)
        {
            // Called without an argument, getEpisode derives the episode from the friend's
            // CurrentLevel at fifteen levels per episode.
            if (u.getEpisode() == episodeID)
            {
                friends.Add(u);
            }
        }
        return friends;
    }

    //Returns a friend whose score on the level lies between scoreStart and scoreEnd
    public User GetFriendBeatenLevel(int level, float scoreStart, float scoreEnd)
    {
        List<User> friends = GetFriendAppByLevel(level);
        foreach (User u in friends)
        {
            float score = u.GetScore(level);
            // Both bounds are exclusive: with scoreStart 100 and scoreEnd 200, a score of 100 or
            // 200 is skipped while 150 matches, and the first match in FriendsApp order is
            // returned.
            if (score > scoreStart && score < scoreEnd)
            {
                return u;
            }
        }
        return null;
    }

    //Returns all friends and their account on this level
    public List<Dictionary<string, object>> GetFriendAppScoreLevel(int level)
    {
        List<Dictionary<string, object>> friends = new List<Dictionary<string, object>>();
        foreach (User u in FriendsApp)
        {
            float score = u.GetScore(level);
            if (score > 0)
            {
                // Each entry pairs the float score under the key score with the User under the key
                // user.
                Dictionary<string, object> friendDict = new Dictionary<string, object>();
                friendDict["score"] = score;
                friendDict["user"] = u;
                friends.Add(friendDict);
            }
        }
        return friends;
    }
    //Returns which friend has now passed this level equal to our
    public User GetFriendPassedLevel(int level)
    {
        List<User> friends = GetFriendAppByLevel(level);
        foreach (User u in friends)
        {
            if (u.CurrentLevel == level)
            {
                return u;
            }
        }
        return null;
    }
    //Remove from the list of users selected for additional queries
    public void deleteSendInviteUser(List<User> friendList)
    {
        foreach (User u in friendList)
        {
            // List.Remove changes nothing for users that are not in the invitable list.
            FriendsInvitable.Remove(u);
        }
    }

}
