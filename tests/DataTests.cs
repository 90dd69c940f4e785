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
        Assert.Equal(21, levels.searchLevelBoss(1));
        Assert.Equal("boss", levels.GetLevel(21).type);
        Assert.Equal(21, levels.GetEpisode(1).level.Count);
        Assert.Equal(3, levels.getBonusLevels(1).Count);
        manager.gameCache.level = 21;
        manager.gameCache.type = "boss";
        Assert.True(levels.levelsReward.GetExperience(manager.gameCache).reward > 0);
        Assert.Null(levels.GetLevel(22));
    }

    [Fact]
    public void LocalizationFallsBackToEnglish()
    {
        var localization = new LocalizationManager();
        localization.setLocalization("Russian");
        Assert.Equal("English", localization.currentLanguage);
        Assert.Equal("Start", localization.getText("PleloaderStart"));
        Assert.Null(localization.getText("NoSuchKey"));
    }
}
