/*
 * Drives the Map scene through player commands. Each test builds a fresh Casual profile with
 * MapWithProfile, then clicks, types and waits, and checks the active scene, the on-screen text
 * and the profile's state. The cheat panel is the shortcut used to reach later levels and larger
 * balances. An engine reset followed by a restart from the Menu proves what reached the save
 * folder. The tests cover the pyramid buttons, the statue restore, the map tutorials and the
 * bottom navigation buttons.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
    /// <summary>
    /// Reads a TextMeshPro label by object name and yields null when the object is absent or has no
    /// TMP_Text, so a missing label fails the equality check instead of throwing.
    /// </summary>
    static string Text(string name) => Program.Find(name)?.GetComponent<TMP_Text>()?.text;

    [Fact]
    public void MapShowsOpenAndClosedPyramidsAndEntersAnOpenOne()
    {
        MapWithProfile();
        Assert.Equal("Map", Engine.ActiveScene);
        var pyramids = All<EpisodeButton>().OrderBy(b => b.episodeID).ToList();
        // Ordered by episodeID, the close overlay is active on every pyramid but the first, so a
        // new profile has only episode 1 open.
        Assert.Equal(new[] { false, true, true, true, true }, pyramids.Select(p => p.close.activeSelf));
        // A closed pyramid only shows its message in the information label and keeps the Map scene
        // loaded.
        Play("click Pyramid3");
        Assert.Equal("Pyramid 3 Close", Text("information"));
        Assert.Equal("Map", Engine.ActiveScene);
        Play("click Pyramid1", "wait 4");
        Assert.Equal("GameRoom", Engine.ActiveScene);
        Assert.Equal(1, GameManager.Instance.gameCache.episode);
    }

    [Fact]
    public void BottomButtonsLeadToTheirScenes()
    {
        MapWithProfile();
        Play("click onContinue", "wait 4");
        Assert.Equal("GameRoom", Engine.ActiveScene);
        Engine.LoadScene("Map");
        // After each LoadScene, a one-second wait lets the reloaded Map start before its button is
        // clicked.
        Play("wait 1", "click onClickShowShop", "wait 4");
        Assert.Equal("Menu", Engine.ActiveScene);
        Engine.LoadScene("Map");
        Play("wait 1", "click Quit", "wait 4");
        Assert.Equal("Load", Engine.ActiveScene);
    }

    [Fact]
    public void StatueRestoresWhenUnlockedAndPaid()
    {
        var game = MapWithProfile();
        Play("click BoosterGrayGor");
        Assert.Equal("Restoring this statue to level 1 takes coins, once the level that unlocks it is reached.", Text("textInformation"));
        // Until the unlocking level is reached, the restore button is not created at all.
        Assert.Null(Program.Find("buttonRestore"));
        // The cheat panel closes after each change, so it is reopened before the balance is set;
        // level 30 passes the unlock level, and 100 coins cover the first restore.
        Play("click CheatButton", "type levelNumber 30", "click changeLevelNumber", "click CheatButton", "type UserBalance 100", "click changeUserBalance");
        Play("click BoosterGrayGor", "click upgrade", "wait 4");
        Assert.Equal(1, game.User.UserActviveBoosters["BoosterGrayGor"].level);
        // Restoring to level 1 cost 50 of the 100 coins, and the 50 left are too few for the next
        // restore.
        Assert.Equal(50, game.User.UserBalance);
        Assert.Equal("MapBoosterGrayGorLevel1", All<MapBoosterButton>().Single(b => b.boosterName == "BoosterGrayGor").back.sprite.name);
        Play("click BoosterGrayGor", "click upgrade");
        Assert.Equal("Not enough coins to restore this statue.", Text("textInformation"));
        Assert.Equal(1, game.User.UserActviveBoosters["BoosterGrayGor"].level);
        // Reset and a fresh start from the Menu reload the profile from the save folder, proving
        // that the statue level and the balance were written.
        Engine.Reset();
        StartAt("Menu");
        Play("click StartMap", "wait 5");
        Assert.Equal(1, GameManager.Instance.User.UserActviveBoosters["BoosterGrayGor"].level);
        Assert.Equal(50, GameManager.Instance.User.UserBalance);
    }

    [Fact]
    public void MapTutorialsShowOnceAndFollowTheirSteps()
    {
        var game = MapWithProfile();
        var tutorial = Object.FindObjectOfType<TutorialMap>();
        Assert.Equal("TutorialMap1", tutorial.name);
        Assert.True(game.User.userTutorials.Single(t => t.type == TutorialType.Map && t.id == 1).run);
        Play("click NextStep");
        Assert.Equal(1, tutorial.currentStep);
        Assert.Equal("Pyramid1", tutorial.steps[1].mask.pointeDownGameObject.name);
        // Completing level 5 of episode 1 as a standard level through NextLevel is what queues the
        // second map tutorial.
        game.gameCache.level = 5;
        game.gameCache.episode = 1;
        game.gameCache.type = "standart";
        game.User.NextLevel(game.gameCache);
        Assert.Contains(game.User.userTutorials, t => t.type == TutorialType.Map && t.id == 2);
        Engine.LoadScene("Map");
        // Two frames give the reloaded scene time to start its objects, as StartAt does.
        Engine.RunFrames(2);
        Assert.Equal("TutorialMap2", Object.FindObjectOfType<TutorialMap>().name);
        game.User.UserBalance = 200;
        Play("click CheatButton", "type levelNumber 6", "click changeLevelNumber");
        // The click on the tutorial mask reaches the statue, so restoring it through the tutorial
        // ends the tutorial.
        Play("click mask", "click upgrade", "wait 4");
        Assert.Null(Object.FindObjectOfType<TutorialMap>());
        Assert.Equal(1, game.User.UserActviveBoosters["BoosterGrayGor"].level);
        Engine.LoadScene("Map");
        Engine.RunFrames(2);
        // Reloading the Map again shows no tutorial, so a finished one is not repeated.
        Assert.Null(Object.FindObjectOfType<TutorialMap>());
    }

    [Fact]
    public void CheatPanelSetsLevelEpisodeAndBalance()
    {
        var game = MapWithProfile();
        Play("click CheatButton", "type levelNumber 30", "click changeLevelNumber", "click CheatButton", "type epsisode 3", "click changeUserEpisode",
            "click CheatButton", "type UserBalance 500", "click changeUserBalance", "wait 2");
        Assert.Equal(30, game.User.CurrentLevel);
        // Setting level 30 passes level 21 of episode 1 and level 29 of episode 2 and leaves level
        // 30 open, so level numbers carry on across episodes.
        Assert.Equal("passed", game.User.getSaveLevel(1, 21).type);
        Assert.Equal("passed", game.User.getSaveLevel(2, 29).type);
        Assert.Equal("open", game.User.getSaveLevel(2, 30).type);
        Assert.True(game.User.IsOpenEpisode(3));
        Assert.Equal("500", Text("textUserBalance"));
        Play("click CheatButton", "click openTestWindow", "type dropDown DontGet7Freska", "click show");
        // The header shows the achievement chosen in the test window's dropdown, in its display
        // form.
        Assert.Equal("Dont Get 7 Freska", Object.FindObjectOfType<AchievmentsSmall>().header.text);
    }
}
