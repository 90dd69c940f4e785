/*
 * Loads level data through a game manager with a profile and checks its shape: episode 1's boss,
 * bonus stages and rewards, the bonus stages and scores of episodes 1 to 5, and the English
 * fallback of localization.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void EpisodeOneLoadsWithBossBonusLevelsAndRewards()
    {
        var manager = MenuWithProfile();
        var levels = manager.levelManager;
        Assert.True(levels.CheckNewEpisode(1));
        // searchLevelBoss gives 21, the last of the episode's 21 levels, and level 22 does not
        // exist.
        Assert.Equal(21, levels.searchLevelBoss(1));
        Assert.Equal("boss", levels.GetLevel(21).type);
        Assert.Equal(21, levels.GetEpisode(1).level.Count);
        Assert.Equal(3, levels.getBonusLevels(1).Count);
        // Experience is looked up from gameCache, so its level and type are set to the boss first.
        manager.gameCache.level = 21;
        manager.gameCache.type = "boss";
        Assert.True(levels.levelsReward.GetExperience(manager.gameCache).reward > 0);
        Assert.Null(levels.GetLevel(22));
    }

    [Fact]
    public void EachEpisodeHasBonusStagesOneToThreeWithRewardsAndStarTimesThatFall()
    {
        var manager = MenuWithProfile();
        var levels = manager.levelManager;
        for (int e = 1; e <= 5; e++)
        {
            Assert.True(levels.CheckNewEpisode(e));
            Assert.Equal(new[] { 1, 2, 3 }, levels.getBonusLevels(e).Select(b => b.LevelID));
            Assert.All(levels.getBonusLevels(e), b => Assert.NotNull(levels.levelsReward.levelReward.Find(r => r.id == b.LevelID && r.type == "bonus" && r.episode == e)));
            Assert.NotNull(levels.GetBonusLevel(1, e));
        }
        // The three scores must fall strictly from first to third; the Expert timer test builds
        // its time limit from scores[0].
        Assert.All(levels.listLevels.Levels, l => Assert.True(l.scores[0] > l.scores[1] && l.scores[1] > l.scores[2]));
        Assert.All(levels.listLevels.Levels, l => Assert.Equal("moves", l.limit.type));
        Assert.All(levels.listLevels.Levels.Where(l => l.LevelID >= 6), l => Assert.True(l.ColorsWeight.ContainsKey("Gray")));
    }

    [Fact]
    public void LocalizationFallsBackToEnglish()
    {
        var localization = new LocalizationManager();
        // Russian is not available, so the current language falls back to English; a missing key
        // gives null rather than the key.
        localization.setLocalization("Russian");
        Assert.Equal("English", localization.currentLanguage);
        Assert.Equal("Start", localization.getText("PleloaderStart"));
        Assert.Null(localization.getText("NoSuchKey"));
    }
}
