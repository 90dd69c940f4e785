/*
 * Plays match-three rules on handmade 6x6 boards through the shared Level helper: each test lays
 * out rows of colour letters, drives the board by drags, taps or waits, and reads the results back
 * from the live Board, its managers and its UI. Most layouts start from Still, whose two
 * alternating row patterns leave nothing to match, and With swaps in whole rows to plant one
 * intended move. The usual plant is row 5 "BYRRYR", where swapping (5,4) and (5,5) lines up three
 * reds at columns 2 to 4.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests : BoardTest
{
    // A board with no three in a line and no swap that makes one.
    static readonly string[] Still =
    {
        "RGBYRG",
        "BYRGBY",
        "RGBYRG",
        "BYRGBY",
        "RGBYRG",
        "BYRGBY",
    };

    static string[] With(params (int row, string cells)[] changes)
    {
        // Clone keeps the shared static Still array unchanged between tests; only the row
        // references are copied, which is enough because strings cannot be changed in place.
        var rows = (string[])Still.Clone();
        foreach (var (row, cells) in changes) rows[row] = cells;
        return rows;
    }

    [Fact]
    public void BoardWithNoPossibleMoveShowsNoMoreMovesAndShuffles()
    {
        // Still has no possible move, so the no-moves banner must show at once, and a few seconds
        // later the board must have shuffled into a full board with at least one move.
        Level(Still);
        Assert.Contains(All<UnityEngine.UI.Image>(), i => i.sprite?.name == "NoMoreMovesEnglish");
        Engine.RunSeconds(4);
        Assert.True(Board._shuffleManager.lookForPossibles());
        Assert.True(Full());
    }

    [Fact]
    public void TapSwapThatMatchesCostsAMoveAndOneThatDoesNotSwapsBack()
    {
        Level(With((5, "BYRRYR")));
        Assert.True(Board._shuffleManager.lookForPossibles());
        var first = At(0, 0);
        // Tapping (0,0) then (0,1) swaps red and green in row 0, which forms no line of three in
        // any row or column, so the same gem must return to (0,0) and the step counter stays at 0.
        Tap(0, 0);
        Tap(0, 1);
        Engine.RunSeconds(3);
        Assert.Same(first, At(0, 0));
        Assert.Equal(0, Board._limitManager.Step);
        // This tap pair makes the three reds, so the default 20 moves drop to 19 on the step
        // label.
        Tap(5, 4);
        Tap(5, 5);
        Engine.RunSeconds(3);
        Assert.Equal(1, Board._limitManager.Step);
        Assert.True(Full());
        Assert.Equal("Moves 19", Program.Find("TitleStep").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void MatchClearsFillsFromAboveAndCountsTheGoal()
    {
        var mission = new MissionLevel { Type = "Gem", Color = "Red", Count = 10 };
        Level(With((5, "BYRRYR")), missions: new List<MissionLevel> { mission });
        // Row 4 column 2 holds a blue gem; once the reds in row 5 clear, it must fall one cell
        // into (5,2).
        var above = At(4, 2);
        Swap(5, 4, 5, 5);
        Assert.True(Full());
        Assert.Same(above, At(5, 2));
        // Cascades may clear more reds after the first three, so only a lower bound holds; the
        // goal slot shows what is left, for example 10 - 3 = 7.
        Assert.True(mission.CurrentCount >= 3);
        Assert.Equal((10 - mission.CurrentCount).ToString(), Object.FindObjectOfType<GoalSlotInGame>().count.text);
    }

    [Fact]
    public void FallOfSeveralStepsAroundFixedGemsEndsAndTheNextSwapPlays()
    {
        // Level 15's board: gems beside the two fixed ones fall in several steps.
        Level(new[] { "BPYRPP", "OBRBGG", "OORRGR", "YYOBBB", "PYGYGY", "ORYYBO" }, pieces: new Dictionary<int, string> { { 14, "StaticColor" }, { 21, "StaticColor" } });
        // Cells 14 and 21, that is (2,2) and (3,3), hold fixed pieces. Swapping Y at (4,1) with R
        // at (5,1) gives row 5 O Y Y Y B O; the second swap runs on the refilled board, so its
        // step count shows the first cascade finished and input came back.
        Swap(4, 1, 5, 1);
        Assert.Equal(1, Board._limitManager.Step);
        Swap(3, 4, 4, 4);
        Assert.Equal(2, Board._limitManager.Step);
        Assert.True(Full());
    }

    [Fact]
    public void EveryColumnSpawnsWhenTheLevelListsNoSpawnPoint()
    {
        // An empty spawn list still has to refill the three cleared cells in row 5.
        Level(With((5, "BYRRYR")), spawn: new int[0]);
        Swap(5, 4, 5, 5);
        Assert.Equal(1, Board._limitManager.Step);
        Assert.True(Full());
    }

    [Theory]
    [InlineData(new[] { "RGBYRG", "BYRGBY", "RGBYRG", "BYRGBY", "RGRYAG", "RRYRGB" }, 4, 2, 5, 2, "match_4_col")]
    [InlineData(new[] { "RGBYRG", "BYGGBY", "RGRYRG", "BYRGBY", "RGYRAG", "BYRGBY" }, 4, 2, 4, 3, "match_4_row")]
    [InlineData(new[] { "RGBYRG", "BYRGBY", "RGBYRG", "BYYGBY", "RGYBRG", "YYBYGB" }, 5, 2, 5, 3, "match_L")]
    [InlineData(new[] { "RGBYRG", "BYRGBY", "RGYYRG", "BYRYBA", "RGYBRG", "BYYGBY" }, 2, 2, 3, 2, "match_T")]
    [InlineData(new[] { "RGBYRG", "BYRGBY", "RGBYRG", "BYRGBY", "RGYBRG", "YYBYYG" }, 4, 2, 5, 2, "match_5")]
    public void ShapesMakeTheirSpecial(string[] rows, int r1, int c1, int r2, int c2, string special)
    {
        // In the data, the first swap puts four reds side by side across row 5 and expects
        // match_4_col. The second lines up four reds down column 2, rows 2 to 5, and expects
        // match_4_row. The third meets three yellows in row 5 and three in column 2 at (5,2) for
        // match_L. The fourth joins row 3 columns 1 to 3 with column 2 rows 3 to 5 at (3,2) for
        // match_T. The fifth puts five yellows across row 5.
        Level(rows);
        Swap(r1, c1, r2, c2);
        Assert.Equal(1, Board._limitManager.Step);
        Assert.Equal(1, Count(special));
    }

    [Fact]
    public void MatchingASpecialFiresItsLine()
    {
        // Cell 33 is (5,3), the middle of the planted red three, so the match takes the special
        // with it and it must fire rather than stay on the board.
        Level(With((5, "BYRRYR")), pieces: new Dictionary<int, string> { { 33, "match_4_row" } });
        Assert.Equal("match_4_row", At(5, 3).Type);
        Swap(5, 4, 5, 5);
        Assert.Equal(0, Count("match_4_row"));
        Assert.True(Full());
    }

    [Fact]
    public void SwappingTwoSpecialsFiresTheirCombo()
    {
        // Cells 14 and 15 are the neighbours (2,2) and (2,3) on Still; their colours make no line,
        // so the move counts only because both pieces are specials.
        Level(Still, pieces: new Dictionary<int, string> { { 14, "match_4_col" }, { 15, "match_4_row" } });
        Swap(2, 2, 2, 3);
        Assert.Equal(1, Board._limitManager.Step);
        Assert.Equal(0, Count("match_4_col") + Count("match_4_row"));
        Assert.True(Full());
    }

    [Fact]
    public void ColourClearSwappedWithAGemGoesWithThatColour()
    {
        Level(Still, pieces: new Dictionary<int, string> { { 14, "match_5" } });
        // The yellow gems are captured before the swap, including the one at (2,3) that the colour
        // clear is swapped with; afterwards each must be destroyed, which Unity's object-to-bool
        // conversion reports as false.
        var yellows = Enumerable.Range(0, 36).Select(k => At(k / 6, k % 6)).Where(g => g.color == "Yellow").ToList();
        Swap(2, 2, 2, 3);
        Engine.RunSeconds(5);
        Assert.Equal(0, Count("match_5"));
        Assert.All(yellows, g => Assert.False(g));
        Assert.True(Full());
    }

    [Fact]
    public void ColourClearSwappedWithATSpecialCountsAsItsOwnComboAndBothGo()
    {
        var combo = new MissionLevel { Type = "ComboMatch5MatchT", Count = 1 };
        Level(Still, missions: new List<MissionLevel> { combo, new MissionLevel { Type = "Gem", Color = "Orange", Count = 99 } },
            pieces: new Dictionary<int, string> { { 14, "match_5" }, { 15, "match_T" } });
        Swap(2, 2, 2, 3);
        Engine.RunSeconds(5);
        // The combo goal must count exactly one, and both specials must leave the board.
        Assert.Equal(1, combo.CurrentCount);
        Assert.Equal(0, Count("match_5") + Count("match_T"));
        Assert.True(Full());
    }

    [Fact]
    public void HintFlashesAPossibleSwapAfterFiveSeconds()
    {
        Level(With((5, "BYRRYR")));
        bool flashed = false;
        // The hint is found by polling frame by frame, for at most 150 frames, until any hinted
        // gem is scaled above 1.01.
        for (int i = 0; i < 150 && !flashed; i++)
        {
            Engine.RunFrames(1);
            flashed = Board.hintArray.Any(g => g.transform.localScale.x > 1.01f);
        }
        Assert.True(flashed);
    }

    [Fact]
    public void StoneBreaksWhenAMatchIsNextToIt()
    {
        // Row 4 puts the one-hit stone at (4,3), directly above the middle red of the planted
        // three.
        Level(With((4, "RGB#RG"), (5, "BYRRYR")));
        Assert.Equal(1, Count("StaticBlocker"));
        Swap(5, 4, 5, 5);
        Assert.Equal(0, Count("StaticBlocker"));
    }

    [Fact]
    public void MovesRunOutAndTheLevelFails()
    {
        // With one move and the default goal of 99 orange gems, which one move cannot meet,
        // spending that move must fail the level once the board settles.
        Level(With((5, "BYRRYR")), moves: 1);
        Swap(5, 4, 5, 5);
        Engine.RunSeconds(3);
        Assert.Equal("levelFailed", Board._postManager.levelState);
    }
}
