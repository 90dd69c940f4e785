/*
 * Drives the game room from the map. RoomAt opens the first pyramid's room, using the cheat panel
 * first when a later level is wanted, and the tests read the LevelButton objects on the ring to
 * see which level sits at point zero, where play starts. They cover turning the ring, locked
 * levels, the bonus slot that opens after winning levels, and the boss altar.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameRoomTests : GameTest
{
    GameManager RoomAt(int level)
    {
        var game = MapWithProfile();
        if (level > 1) Play("click CheatButton", "type levelNumber " + level, "click changeLevelNumber");
        Play("click Pyramid1", "wait 4");
        return game;
    }

    /// <summary>
    /// Single fails unless exactly one button sits at point zero.
    /// </summary>
    static LevelButton AtPointZero() => All<LevelButton>().Single(b => b.IdGamePointRoom == 0);

    [Fact]
    public void RingHoldsTwentyLevelsAndTurnsBothWays()
    {
        RoomAt(1);
        var buttons = All<LevelButton>();
        Assert.Equal(20, buttons.Length);
        Assert.Equal(1, AtPointZero().LevelID);
        Assert.False(AtPointZero().lockStatus);
        Assert.True(buttons.Single(b => b.LevelID == 2).lockStatus);
        var room = Object.FindObjectOfType<GameRoomManager>();
        // isMotion is true right after one click; the second click comes while the ring still
        // turns, and after the wait level 2 is at point zero, one step in all.
        Play("click next");
        Assert.True(room.isMotion);
        Play("click next", "wait 3");
        Assert.Equal(2, AtPointZero().LevelID);
        Play("click prev", "wait 3");
        Assert.Equal(1, AtPointZero().LevelID);
        Play("click LoadSceneMap", "wait 4");
        Assert.Equal("Map", Engine.ActiveScene);
    }

    [Fact]
    public void PlayStartsTheLevelAtPointZeroAndAClosedOneDoesNotStart()
    {
        var game = RoomAt(1);
        Play("click next", "wait 3");
        // Level 2 is still locked, so clicking its button must leave the scene on the game room.
        Program.Click(AtPointZero().gameObject);
        Play("wait 3");
        Assert.Equal("GameRoom", Engine.ActiveScene);
        Play("click prev", "wait 3", "click startLevel", "wait 6");
        Assert.Equal("InGame", Engine.ActiveScene);
        Assert.Equal("standart", game.gameCache.type);
        Assert.Equal(1, Object.FindObjectOfType<Board>().CurrentLevel.LevelID);
    }

    [Fact]
    public void BonusSlotOpensPastTheThresholdAndStartsTheFirstStage()
    {
        var game = RoomAt(9);
        Assert.False(Object.FindObjectOfType<GameRoomProgressBar>().bonusButton.isActive);
        // Winning level 9 leaves the bonus slot closed.
        Play("click startLevel", "wait 8", "click win", "wait 8", "click NextButtonClick", "wait 8");
        Assert.False(Object.FindObjectOfType<GameRoomProgressBar>().bonusButton.isActive);
        // Winning level 10 leads straight into a bonus stage after the long wait; skipping it
        // returns to the room with the slot open.
        Play("click startLevel", "wait 8", "click win", "wait 8", "click NextButtonClick", "wait 20");
        Assert.Equal("bonus", Object.FindObjectOfType<Board>().CurrentLevel.type);
        Play("click skip", "wait 6");
        Assert.Equal("GameRoom", Engine.ActiveScene);
        Assert.True(Object.FindObjectOfType<GameRoomProgressBar>().bonusButton.isActive);
        Play("click bonusClick", "wait 6");
        Assert.Equal("InGame", Engine.ActiveScene);
        Assert.Equal("bonus", game.gameCache.type);
        Assert.Equal("bonus", Object.FindObjectOfType<Board>().CurrentLevel.type);
    }

    [Fact]
    public void BossAltarLeadsToTheBossLevel()
    {
        // Level 21 is the boss level, so the room shows an altar and sets the fight type to boss.
        var game = RoomAt(21);
        Play("wait 8");
        Assert.NotNull(Object.FindObjectOfType<Altar>());
        Assert.Equal("boss", Object.FindObjectOfType<GameRoomManager>().typeFight);
        Play("click startLevel", "wait 6");
        Assert.Equal(21, Object.FindObjectOfType<Board>().CurrentLevel.LevelID);
        Assert.NotNull(Object.FindObjectOfType<PanelBoss>());
    }
}
