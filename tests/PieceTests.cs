/*
 * Checks special board pieces on a 6 by 6 test level. Level places pieces, vines and layers by
 * cell index (row times 6 plus column), At reads a cell and Swap plays a move. Every test except
 * the portal test plays the same swap, which completes a line of three in the bottom row.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PieceTests : BoardTest
{
    /// <summary>
    /// No three equal letters line up at the start; swapping (5,4) and (5,5) turns the bottom row
    /// into BYRRRY, a match in columns 2 to 4.
    /// </summary>
    static readonly string[] Rows =
    {
        "RGBYRG",
        "BYRGBY",
        "RGBYRG",
        "BYRGBY",
        "RGBYRG",
        "BYRRYR",
    };

    [Fact]
    public void DoubleStoneNeedsTwoHits()
    {
        // Index 27 is row 4, column 3, directly above the matched cell (5,3).
        Level(Rows, pieces: new Dictionary<int, string> { { 27, "StaticDoubleBlocker" } });
        var stone = At(4, 3);
        Assert.Equal(2, stone.MatchToDestroy);
        Swap(5, 4, 5, 5);
        // The stone survives one hit and counts one of its two matches.
        Assert.True(stone);
        Assert.Equal(1, stone.countMatch);
    }

    [Fact]
    public void VineHoldsItsGemUntilAMatchCutsIt()
    {
        Level(Rows, lianas: new[] { 32 });
        var held = At(5, 2);
        Assert.True(held.isLiana);
        // Swapping the held gem is refused: it stays put and the move counter stays at 0.
        Swap(5, 2, 4, 2);
        Assert.Same(held, At(5, 2));
        Assert.Equal(0, Board._limitManager.Step);
        Swap(5, 4, 5, 5);
        Assert.Equal(1, Board._limitManager.Step);
        // The bottom-row match includes the held cell (5,2), and this removes every vine on the
        // board.
        Assert.DoesNotContain(Enumerable.Range(0, 36), k => Board.gemArray[k / 6, k % 6].liana);
    }

    [Fact]
    public void AlarmClockCountsDownEachMoveAndFailsTheLevelAtZero()
    {
        Level(Rows, pieces: new Dictionary<int, string> { { 0, "AlarmClock:1" } });
        var clock = (AlarmClock)At(0, 0);
        Assert.Equal("1", clock.AlarmText.text);
        Swap(5, 4, 5, 5);
        Engine.RunSeconds(3);
        Assert.Equal(0, clock.AlarmTimer);
        Assert.Equal("levelFailed", Board._postManager.levelState);
    }

    [Fact]
    public void BasketTakesAHitFromAMatchBesideIt()
    {
        Level(Rows, pieces: new Dictionary<int, string> { { 27, "BasketLevel3" } });
        var basket = At(4, 3);
        Swap(5, 4, 5, 5);
        Assert.Same(basket, At(4, 3));
        Assert.Equal("BasketLevel2", basket.imageGem.sprite.name);
    }

    [Fact]
    public void GemOnAPortalEntryDropsToItsExitPastABarrier()
    {
        var rows = (string[])Rows.Clone();
        rows[4] = "RGBBYB";
        // Row 4 becomes RGBBYB; the portal entry 14 is (2,2), the exit 26 is (4,2), and the
        // barrier 20 at (3,2) lies between them.
        Level(rows, pieces: new Dictionary<int, string> { { 20, "InvisibleHat" } }, layers: new Dictionary<int, string> { { 14, "PortalIn:1" }, { 26, "PortalOut:1" } });
        var entry = At(2, 2);
        // This swap lines up BBB in row 4, columns 2 to 4, which empties the exit cell so that the
        // entry gem drops through the portal into it.
        Swap(4, 4, 4, 5);
        Assert.Equal(1, Board._limitManager.Step);
        Assert.Same(entry, At(4, 2));
    }

    [Fact]
    public void HolesStayEmptyAndGemsFallPastThem()
    {
        Level(Rows, pieces: new Dictionary<int, string> { { 14, "rbNull" } });
        Assert.Equal("rbNull", At(2, 2).Type);
        Swap(5, 4, 5, 5);
        Assert.Equal("rbNull", At(2, 2).Type);
        // The hole at (2,2) stays a hole while gems refill around it, leaving the board full.
        Assert.True(Full());
    }
}
