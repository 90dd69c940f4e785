/*
 * Covers how a level ends and what it leaves behind: winning, failing, the pause menu, the Expert
 * timer, tutorials, the test panel reset and two achievements. InLevel plays from the map into a
 * real level chosen with the cheat panel, while some tests use the Level helper for the standard
 * board. Outcomes are forced with the win and fail buttons and read from the Board, the user
 * profile, the scene name and TMP texts found by object name.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class LevelEndTests : BoardTest
{
    static readonly string[] Rows = { "RGBYRG", "BYRGBY", "RGBYRG", "BYRGBY", "RGBYRG", "BYRRYR" };

    /// <summary>
    /// Gives null when the object or its TMP text is missing.
    /// </summary>
    static string Text(string name) => Program.Find(name)?.GetComponent<TMP_Text>()?.text;

    GameManager InLevel(int level)
    {
        var game = MapWithProfile();
        if (level > 1) Play("click CheatButton", "type levelNumber " + level, "click changeLevelNumber");
        Play("click Pyramid1", "wait 4", "click startLevel", "wait 8");
        return game;
    }

    [Fact]
    public void WinPaysTheRewardOnceOpensTheNextLevelAndLeadsBackToTheRoom()
    {
        var game = InLevel(4);
        Play("click win", "wait 8");
        // The balance must equal the level's standart reward, so the profile starts from 0 here.
        var reward = game.levelManager.levelsReward.levelReward.Single(r => r.id == 4 && r.type == "standart").reward;
        Assert.Equal(reward.ToString(), Text("Coin"));
        Assert.Equal(reward, game.User.UserBalance);
        Assert.Equal("open", game.User.getSaveLevel(1, 5).type);
        Assert.Equal("WinPicture1", Program.Find("WinImage").GetComponent<UnityEngine.UI.Image>().sprite.name);
        // No star panels show after this win, unlike the Expert win below.
        Assert.Empty(All<PanelStar>());
        Play("click Replay", "wait 6");
        Assert.Equal(4, Object.FindObjectOfType<Board>().CurrentLevel.LevelID);
        Assert.Equal("levelPlay", Object.FindObjectOfType<Board>()._postManager.levelState);
        // Winning the replay pays nothing more: the balance stays at one reward.
        Play("click win", "wait 8");
        Assert.Equal(reward, game.User.UserBalance);
        Play("click NextButtonClick", "wait 8");
        Assert.Equal("GameRoom", Engine.ActiveScene);
        // Resetting the engine and starting again from the menu checks that the balance and the
        // passed state were saved, not only held in memory.
        Engine.Reset();
        StartAt("Menu");
        Assert.Equal(reward, GameManager.Instance.User.UserBalance);
        Assert.Equal("passed", GameManager.Instance.User.getSaveLevel(1, 4).type);
    }

    [Fact]
    public void FailShowsLevelFailedAndRetryRebuildsTheLevel()
    {
        var game = InLevel(4);
        Play("click fail", "wait 4");
        Assert.NotNull(Object.FindObjectOfType<LevelFailed>());
        // Failing pays nothing and keeps level 4 open rather than passed.
        Assert.Equal(0, game.User.UserBalance);
        Assert.Equal("open", game.User.getSaveLevel(1, 4).type);
        Play("click RetryButtonClick", "wait 6");
        var board = Object.FindObjectOfType<Board>();
        Assert.Equal(0, board._limitManager.Step);
        Assert.Equal("levelPlay", board._postManager.levelState);
        Play("click fail", "wait 4", "click GoToGameRoom", "wait 6");
        Assert.Equal("GameRoom", Engine.ActiveScene);
    }

    [Fact]
    public void PauseMenuGoesBackToTheGameOrLeavesAfterConfirmation()
    {
        InLevel(4);
        Play("click settingsButtonClick");
        Assert.NotNull(Object.FindObjectOfType<PanelInGameMenu>());
        Play("click onBackToGame");
        Assert.Null(Object.FindObjectOfType<PanelInGameMenu>());
        Play("click settingsButtonClick", "click onClickOptions");
        Assert.NotNull(Object.FindObjectOfType<PanelOptions>());
        Play("click onClose", "wait 1", "click settingsButtonClick", "wait 1", "click onClickMainMenu");
        // Leaving from the pause menu asks for confirmation, and confirming goes back to the game
        // room.
        Assert.Equal("Leave the level and go to the main menu?", Text("message"));
        Play("click onOk", "wait 6");
        Assert.Equal("GameRoom", Engine.ActiveScene);
    }

    [Fact]
    public void ExpertTimerCountsDownFromTheFirstScoreAndPauseStopsIt()
    {
        Level(Rows, mode: GameMode.Expert);
        var limit = Board._limitManager;
        // MaxTime is 1.2 times the first score, cut to an int; a first score of 100 would give
        // 120.
        Assert.Equal((int)(Board.CurrentLevel.scores[0] * 1.2), limit.MaxTime);
        int before = limit.TimeLeft;
        Engine.RunSeconds(5);
        Assert.Equal(before - 5, limit.TimeLeft);
        Assert.Equal(DateTimeUtil.getTimerTime(limit.TimeLeft), Object.FindObjectOfType<PanelTimer>().timerText.text);
        // Opening the settings menu pauses the countdown, so five seconds with it open leave
        // TimeLeft unchanged.
        Program.Run("click settingsButtonClick");
        int paused = limit.TimeLeft;
        Engine.RunSeconds(5);
        Assert.Equal(paused, limit.TimeLeft);
        Program.Run("click onBackToGame");
        Engine.RunSeconds(3);
        Assert.True(limit.TimeLeft < paused);
        while (Board.PanelTimer.stars == 3 && limit.TimeLeft > 0) Engine.RunSeconds(1);
        Program.Run("click win");
        Engine.RunSeconds(8);
        Assert.InRange(All<PanelStar>().Length, 1, 2);
        Assert.Equal(GameManager.Instance.gameCache.stars, All<PanelStar>().Length);
    }

    [Fact]
    public void TutorialLetsOnlyItsSwapThroughThenTheBoardGoesOn()
    {
        InLevel(1);
        var board = Object.FindObjectOfType<Board>();
        Assert.True(board.tutorial);
        Play("click buttonOK");
        // A drag away from the tutorial's move is ignored and costs no step.
        var other = board.getObject(0, 0);
        Program.Drag(other.gameObject, 100, 0);
        Engine.RunSeconds(3);
        Assert.Equal(0, board._limitManager.Step);
        // The allowed move is reached through the mask whose press target is gem (5,2); dragging
        // it right spends one step and ends the tutorial.
        var masks = All<MaskGameObject>().Where(m => m.pointeDownGameObject != null).ToList();
        Program.Drag(masks.Single(m => m.pointeDownGameObject == board.getObject(5, 2).gameObject).gameObject, 100, 0);
        Engine.RunSeconds(3);
        Assert.Equal(1, board._limitManager.Step);
        Assert.False(board.tutorial);
    }

    [Fact]
    public void SkipEndsATutorial()
    {
        InLevel(2);
        var board = Object.FindObjectOfType<Board>();
        Assert.True(board.tutorial);
        Play("click buttonSkip");
        Assert.False(board.tutorial);
    }

    [Fact]
    public void TestPanelResetRebuildsTheBoard()
    {
        Level(Rows);
        Swap(5, 4, 5, 5);
        // The test panel's reset brings the step counter back to 0 and refills the board.
        Program.Run("click reset");
        Engine.RunSeconds(4);
        Assert.Equal(0, Board._limitManager.Step);
        Assert.True(Full());
    }

    [Fact]
    public void SevenFailuresInARowEarnTheirAchievementOnce()
    {
        Level(Rows);
        // Six fail-and-retry rounds earn nothing yet; the seventh fail shows the small achievement
        // popup, and an eighth fail must not add it a second time.
        for (int i = 0; i < 6; i++) Play("click fail", "wait 4", "click RetryButtonClick", "wait 6");
        var profile = GameManager.Instance.profileManager.profile;
        Assert.DoesNotContain(Achievements.DontGet7Freska, profile.achievements);
        Play("click fail", "wait 1");
        Assert.NotNull(Object.FindObjectOfType<AchievmentsSmall>());
        Play("wait 3", "click RetryButtonClick", "wait 6", "click fail", "wait 4");
        Assert.Equal(1, profile.achievements.Count(a => a == Achievements.DontGet7Freska));
    }

    [Fact]
    public void AMinuteWithoutDestructionEarnsItsAchievement()
    {
        Level(Rows);
        // 62 s of idle play, over a minute with nothing destroyed, earns the achievement.
        Engine.RunSeconds(62);
        Assert.Contains(Achievements.DontDestroyTime, GameManager.Instance.profileManager.profile.achievements);
    }
}
