/*
 * Plays the story parts of an episode: the bonus stages reached after levels 9 and 10 of episode
 * 1, the boss of level 21, and the comics between episodes. Cheat commands jump to a level, and
 * the cheat win button finishes levels. BonusOfEpisodeOne stores the live Board so that the
 * BoardTest helpers act on it. Moves.Find scans the board for a swap that lines up three gems of a
 * mission colour, which the boss test then drags. Restarts from the Menu check what the bonus
 * saved.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class StoryTests : BoardTest
{
    /// <summary>
    /// The cheat sets level 9, then levels 9 and 10 are each started, won and left with
    /// NextButtonClick; the longer wait after level 10 gives the bonus board time to appear before
    /// it is looked up.
    /// </summary>
    GameManager BonusOfEpisodeOne()
    {
        var game = MapWithProfile();
        Play("click CheatButton", "type levelNumber 9", "click changeLevelNumber", "click Pyramid1", "wait 4");
        for (int level = 9; level <= 10; level++) Play("click startLevel", "wait 8", "click win", "wait 8", "click NextButtonClick", "wait " + (level == 9 ? 8 : 20));
        Board = Object.FindObjectOfType<Board>();
        return game;
    }

    [Fact]
    public void BonusStagesPlayInTurnAndTheLastOnePaysAndSaves()
    {
        var game = BonusOfEpisodeOne();
        Assert.Equal("bonus", Board.CurrentLevel.type);
        Assert.Equal(1, Board.CurrentLevel.LevelID);
        // Bonus stages come without a booster panel.
        Assert.Null(Board.PanelBoosters);
        int balance = game.User.UserBalance;
        Swap(5, 2, 5, 3);
        Engine.RunSeconds(4);
        Assert.Equal(2, Board.CurrentLevel.LevelID);
        // Stage 2 holds 12 ordinary gems; one swap takes it to 6, and clicking back restores 12,
        // so back undoes the move.
        Assert.Equal(12, Enumerable.Range(0, 36).Count(k => At(k / 6, k % 6)?.Type == "Gem"));
        Swap(5, 2, 5, 3);
        Assert.Equal(6, Enumerable.Range(0, 36).Count(k => At(k / 6, k % 6)?.Type == "Gem"));
        Program.Run("click back");
        Engine.RunSeconds(2);
        Assert.Equal(12, Enumerable.Range(0, 36).Count(k => At(k / 6, k % 6)?.Type == "Gem"));
        Play("click win", "wait 8", "click win", "wait 8");
        Assert.NotNull(Object.FindObjectOfType<WinLevel>());
        Engine.Reset();
        StartAt("Menu");
        Assert.True(GameManager.Instance.User.getSaveEpisode(1).BonusLevelPassed);
        // After a restart, the bonus is saved as passed and the balance is 25 coins above its
        // value before the bonus.
        Assert.Equal(balance + 25, GameManager.Instance.User.UserBalance);
    }

    [Fact]
    public void AllFiveBonusesPassedEarnCompleteAllLevels()
    {
        var game = MapWithProfile();
        Play("click CheatButton", "type levelNumber 10", "click changeLevelNumber");
        // Episodes 2 to 5 have a passed bonus and episode 1 does not, so winning this one bonus
        // completes all five.
        for (int e = 2; e <= 5; e++) { game.User.createNewSaveEpisode(e); game.User.getSaveEpisode(e).BonusLevelPassed = true; }
        game.User.getSaveEpisode(1).BonusLevelPassed = false;
        game.gameCache.episode = 1;
        game.gameCache.type = "bonus";
        Engine.LoadScene("InGame");
        // Three wins, one more than the earlier test needed after its swap cleared the first
        // stage, run this bonus to its end.
        Play("wait 8", "click win", "wait 8", "click win", "wait 8", "click win", "wait 8");
        Assert.Contains(Achievements.CompleteAllLevels, game.profileManager.profile.achievements);
    }

    [Fact]
    public void BossTakesDamageDiesAndOpensTheNextEpisodeThroughItsComics()
    {
        var game = MapWithProfile();
        Play("click CheatButton", "type levelNumber 21", "click changeLevelNumber", "click Pyramid1", "wait 12", "click startLevel", "wait 8");
        var board = Object.FindObjectOfType<Board>();
        var boss = Object.FindObjectOfType<PanelBoss>();
        // The boss's life starts at the sum of the mission counts.
        Assert.Equal(board.CurrentLevel._Mission.Sum(m => m.Count), boss.life);
        Play("click buttonOK");
        var colours = board.CurrentLevel._Mission.Select(m => m.Color).ToList();
        // Gems of a mission colour are captured before the move; afterwards a destroyed one tests
        // as false, which is how cleared gems are counted.
        var targets = Enumerable.Range(0, 36).Select(k => board.getObject(k / 6, k % 6)).Where(g => g != null && colours.Contains(g.color)).ToList();
        var move = Moves.Find(board, colours);
        // The column step is dragged as +100 in x and the row step as -100 in y, so one row down
        // becomes a drag of -100 in y.
        Program.Drag(board.getObject(move.Item1, move.Item2).gameObject, move.Item4 * 100, -move.Item3 * 100);
        Engine.RunSeconds(4);
        int cleared = targets.Count(g => !g);
        Assert.True(cleared >= 3);
        Assert.Equal(boss.life - cleared, boss.BossLife());
        // The fill is the remaining life over the starting life; for example, 30 life with 3 gems
        // cleared leaves 27 and a fill of 0.9.
        Assert.Equal((boss.life - cleared) / (float)boss.life, boss.lifeBar.fillAmount, 3);
        Play("click win", "wait 8");
        Assert.True(game.User.IsOpenEpisode(2));
        Play("click NextButtonClick", "wait 6");
        Assert.Equal("Comics", Engine.ActiveScene);
        Assert.Equal(1, game.gameCache.comicsID);
        Assert.NotNull(Program.Find("Comics1"));
        // Clicks advance the comic until a Loading object appears, with at most six clicks.
        for (int i = 0; i < 6 && !Object.FindObjectOfType<Loading>(); i++) Program.Run("click ComicsRoot");
        Play("wait 8");
        Assert.Equal("Map", Engine.ActiveScene);
        var pyramid = All<EpisodeButton>().Single(b => b.episodeID == 2);
        Assert.Equal("Pyramid 2 Open", pyramid.ToolTipText);
        // Back on the Map, pyramid 2 reports itself open, and the dissolve effect on its close
        // overlay has run to location 1.
        Assert.Equal(1, pyramid.close.GetComponent<Coffee.UIExtensions.UIDissolve>().location);
    }

    [Fact]
    public void ComicsFadeFrameByFrameAndSkipLeadsOn()
    {
        MapWithProfile();
        // Comic 5 is followed by the Credits instead of the Map, and the credits end with the
        // game-finished message and a return to Load.
        GameManager.Instance.gameCache.comicsID = 5;
        Engine.LoadScene("Comics");
        Engine.RunSeconds(1);
        var frames = All<ComicsFrame>().OrderBy(f => f.FrameID).ToList();
        Assert.Equal("Comic 5, frame 1.", frames[0].text.text);
        // After one second, only the first frame has begun to show, and frame 4 is still
        // invisible.
        Assert.True(frames[0].canvas.alpha > 0);
        Assert.Equal(0, frames[3].canvas.alpha);
        Program.Run("click ComicsRoot");
        // One click completes the current frame and starts the next one.
        Assert.Equal(1, frames[0].canvas.alpha);
        Assert.True(frames[1].canvas.alpha > 0);
        Play("click skip", "wait 4");
        Assert.Equal("Credits", Engine.ActiveScene);
        Assert.Equal("Credits line 1", Program.Find("TextCredits1").GetComponent<UnityEngine.UI.Text>().text);
        Play("click OnButton");
        Assert.Equal("Congratulations! You have finished the game.", Program.Find("messageText").GetComponent<TMP_Text>().text);
        Play("click OKButton", "wait 5");
        Assert.Equal("Load", Engine.ActiveScene);
    }
}

/// <summary>
/// Searches the board for a move that completes a line of three; the boss test uses it.
/// </summary>
static class Moves
{
    /// <summary>A swap of two gems that lines up three of one of <paramref name="colours"/>.</summary>
    public static (int, int, int, int) Find(Board b, List<string> colours)
    {
        int h = b.CurrentLevel.Height, w = b.CurrentLevel.Width;
        // C returns a cell's colour only when the cell is inside the board and holds an object
        // that can be swapped; every other cell gives null and so breaks any line.
        string C(int r, int c) { var g = r >= 0 && c >= 0 && r < h && c < w ? b.getObject(r, c) : null; return g != null && g.canSwap ? g.color : null; }
        for (int r = 0; r < h; r++)
            for (int c = 0; c < w; c++)
                foreach (var (dr, dc) in new[] { (0, 1), (1, 0) })
                {
                    int r2 = r + dr, c2 = c + dc;
                    if (r2 >= h || c2 >= w || C(r, c) == null || C(r2, c2) == null) continue;
                    // The colours are copied afresh for every candidate, so each trial swap starts
                    // from the real board.
                    var grid = new string[h, w];
                    for (int i = 0; i < h; i++) for (int j = 0; j < w; j++) grid[i, j] = C(i, j);
                    var t = grid[r, c]; grid[r, c] = grid[r2, c2]; grid[r2, c2] = t;
                    // The whole grid is scanned for three equal mission colours in a row or a
                    // column, and the first candidate that gives one is returned as (row, column,
                    // row step, column step).
                    for (int i = 0; i < h; i++)
                        for (int j = 0; j < w; j++)
                            if (colours.Contains(grid[i, j]) && ((j + 2 < w && grid[i, j + 1] == grid[i, j] && grid[i, j + 2] == grid[i, j]) || (i + 2 < h && grid[i + 1, j] == grid[i, j] && grid[i + 2, j] == grid[i, j])))
                                return (r, c, dr, dc);
                }
        // When no such swap is found, the top-left cell and its right neighbour are returned.
        return (0, 0, 0, 1);
    }
}
