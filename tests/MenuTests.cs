/*
 * Covers the Menu scene. Each test creates a profile through MenuWithProfile and then drives the
 * mode choice, the options, the tips, the achievements and the exit window with player commands.
 * State is checked both on screen and on the profile held by GameManager. An engine reset with a
 * restart from the Menu shows which settings reach the save folder.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static string Text(string name) => Program.Find(name)?.GetComponent<TMP_Text>()?.text;

    [Fact]
    public void FirstStartAsksTheModeThenShowsTheComicsOnce()
    {
        var game = MenuWithProfile();
        Play("click StartMap");
        Assert.NotNull(Object.FindObjectOfType<GameModePanel>());
        // Picking a mode on the first start goes straight to the intro comics and clears the
        // new-user flag; the next StartMap from a reloaded Menu goes to the Map instead.
        Play("click setCasual", "wait 5");
        Assert.Equal("Comics", Engine.ActiveScene);
        Assert.Equal(GameMode.Casual, game.profileManager.profile.UserModeGame);
        Assert.False(game.User.newUser);
        Engine.LoadScene("Menu");
        Play("wait 1", "click StartMap", "wait 5");
        Assert.Equal("Map", Engine.ActiveScene);
    }

    [Fact]
    public void TickedModeAppliesOnOkAndEachModeKeepsItsOwnProgress()
    {
        var game = MenuWithProfile();
        // Ticking Relax changes nothing until onOKClick applies it.
        Play("click StartMap", "click setRelaxMode", "click onOKClick", "wait 5");
        var profile = game.profileManager.profile;
        Assert.Equal(GameMode.Relax, profile.UserModeGame);
        var relax = game.User;
        // Each mode has its own User object: switching to Expert replaces it, and switching back
        // returns the same Relax instance, so progress is kept per mode.
        game.changeGameMode(GameMode.Expert);
        Assert.NotSame(relax, game.User);
        game.changeGameMode(GameMode.Relax);
        Assert.Same(relax, game.User);
    }

    [Fact]
    public void OptionsAreSavedWithTheProfile()
    {
        MenuWithProfile();
        Play("click Options", "type sliderMusic 0.2", "type sliderSound 0.7", "click onChangeCursor", "click onClose");
        Engine.Reset();
        StartAt("Menu");
        var options = GameManager.Instance.profileManager.profile.options;
        // The third argument compares to three decimal places, which absorbs float rounding from
        // the slider.
        Assert.Equal(0.2f, options.VolumeMusic, 3);
        Assert.Equal(0.7f, options.VolumeSound, 3);
        Assert.True(options.SystemCursor);
        Assert.Equal(0.2f, GameManager.Instance._soundManager.VolumeMusic, 3);
        // With the system cursor chosen, no custom cursor is set after the restart.
        Assert.Null(Cursor.current);
        Play("click Options");
        Assert.Equal(0.2f, Program.Find("sliderMusic").GetComponent<UnityEngine.UI.Slider>().value, 3);
    }

    [Fact]
    public void TipsPageThroughTheHelpAndOpenTheCredits()
    {
        MenuWithProfile();
        Play("click Tips", "click next", "click next", "click prev");
        // Next, next, prev leaves page 2 of the 14 help pages.
        Assert.Equal("2/14", Text("numberText"));
        Play("click Page5");
        Assert.Equal("Help page 5.", Text("HelpText"));
        Assert.Equal("HelpType5", Program.Find("HelpImage").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Play("click onCredits", "wait 5");
        Assert.Equal("Credits", Engine.ActiveScene);
    }

    [Fact]
    public void AchievementsShowThirteenSlotsAndTheStatistics()
    {
        MenuWithProfile();
        // Unlocking one achievement directly on the profile lets the test check an unlocked slot
        // and a locked one, whose sprite name ends in Lock.
        GameManager.Instance.profileManager.profile.achievements.Add(Achievements.ClickLoadScreen);
        Play("click Highscore");
        var slots = All<AchivmentsSlot>();
        Assert.Equal(13, slots.Length);
        Assert.Equal("AchievmentClickLoadScreen", slots.Single(s => s.type == Achievements.ClickLoadScreen).back.sprite.name);
        Assert.EndsWith("Lock", slots.First(s => s.type == Achievements.ClickCloseDoor).back.sprite.name);
        Play("click onClickStatistics");
        Assert.Equal(4, All<StaticticsSlot>().Length);
        // The statistics view hides the awards object, which returns when the achievements tab is
        // clicked again.
        Assert.False(Program.Find("AwardsGameObject") != null);
        Play("click onClickAchivment");
        Assert.NotNull(Program.Find("AwardsGameObject"));
    }

    [Fact]
    public void ExitAsksAndQuits()
    {
        bool quit = false;
        // Set before the Menu starts, so quitting only flips the local flag and its effect can be
        // observed.
        Application.OnQuit = () => quit = true;
        MenuWithProfile();
        Play("click Exit", "click OnDeactivated");
        Assert.Null(Object.FindObjectOfType<ExitGame>());
        Assert.False(quit);
        Play("click Exit", "click ExitGameButton");
        Assert.True(quit);
    }
}
