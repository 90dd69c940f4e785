/*
 * Checks the in-level booster slots. Charged rebuilds the standard board with every active booster
 * at level 1, then feeds the chosen slot CountCollect throwaway gems of the booster's colour,
 * flagged for collection, which fills it without any matching. Tests click the slot, pick target
 * cells where the booster needs them, and compare snapshots of the 36 cells that Cells takes in
 * row-major order before and after. The last test instead plays through the map and game room to
 * the unlock window.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoosterTests : BoardTest
{
    /// <summary>
    /// Row 5 plants the only move: swapping (5,4) and (5,5) lines up three reds.
    /// </summary>
    static readonly string[] Rows = { "RGBYRG", "BYRGBY", "RGBYRG", "BYRGBY", "RGBYRG", "BYRRYR" };

    BoosterInGameSlot Charged(string booster)
    {
        Level(Rows, user: u => { foreach (var b in u.UserActviveBoosters.Values) b.level = 1; });
        var slot = Board.PanelBoosters.getBoosterSlot(booster);
        for (int i = 0; i < slot.CountCollect; i++)
        {
            var gem = new GameObject().AddComponent<Gem>();
            gem.color = slot.booster.color;
            gem.collectForBooster = true;
            Board.PanelBoosters.collectionGem(gem);
        }
        Engine.RunSeconds(1);
        return slot;
    }

    BaseGemObject[] Cells() => Enumerable.Range(0, 36).Select(k => At(k / 6, k % 6)).ToArray();

    [Fact]
    public void SlotChargesWithItsColourAndAPickedTargetBoosterCanBeCancelled()
    {
        // Only the red booster gets a level here, and the test expects no slot for the green one.
        Level(Rows, user: u => u.UserActviveBoosters["BoosterRedTot"].level = 1);
        var slot = Board.PanelBoosters.getBoosterSlot("BoosterRedTot");
        Assert.Null(Board.PanelBoosters.getBoosterSlot("BoosterGreenHathor"));
        var reds = Cells().Where(g => g.color == "Red").ToList();
        Swap(5, 4, 5, 5);
        // The three matched reds are gone, and the red slot has collected exactly those three.
        Assert.Equal(3, reds.Count(g => !g));
        Assert.Equal(3, slot.count);
        slot = Charged("BoosterGreenHathor");
        Assert.Equal(8, slot.CountCollect);
        Assert.Equal(1f, slot.GetComponentsInChildren<UnityEngine.UI.Image>().Max(i => i.fillAmount));
        Program.Click(slot.gameObject);
        Assert.True(Board.PanelBoosters.selected);
        Assert.NotNull(Object.FindObjectOfType<BoosterModel>());
        // Clicking the panel itself cancels the pick, and the full charge of 8 stays in the slot.
        Program.Click(Board.PanelBoosters.gameObject);
        Assert.False(Board.PanelBoosters.selected);
        Assert.Equal(8, slot.count);
    }

    [Theory]
    [InlineData("BoosterBlueOsiris")]
    [InlineData("BoosterRedTot")]
    [InlineData("BoosterGreenHathor")]
    [InlineData("BoosterOrangeIsida")]
    [InlineData("BoosterPurpleAnubis")]
    [InlineData("BoosterGrayGor")]
    [InlineData("BoosterYellowRa")]
    public void EachBoosterFiresAndItsSlotEmpties(string booster)
    {
        var slot = Charged(booster);
        var before = Cells();
        var colours = before.Select(g => g.color).ToArray();
        Program.Click(slot.gameObject);
        Engine.RunSeconds(2);
        var target = At(2, 2);
        // Blue and red fire on the slot click alone; the others need a target cell, and Ra also
        // needs a second cell, (2,3), next to the first.
        if (booster != "BoosterBlueOsiris" && booster != "BoosterRedTot") Program.Click(target.gameObject);
        if (booster == "BoosterYellowRa") Program.Click(At(2, 3).gameObject);
        Engine.RunSeconds(5);
        var after = Cells();
        Assert.True(slot.count < slot.CountCollect);
        Assert.False(Board.PanelBoosters.selected);
        Assert.True(Full());
        // Blue must recolour, so the colour sequence changes; green must replace at least three
        // cells of row 2 (indices 12 to 17), and orange at least three of column 2 (2, 8, ...,
        // 32). Ra must move the target gem into (2,3), and the rest only have to change some cell.
        switch (booster)
        {
            case "BoosterBlueOsiris": Assert.NotEqual(colours, after.Select(g => g.color).ToArray()); break;
            case "BoosterGreenHathor": Assert.True(Enumerable.Range(12, 6).Count(k => before[k] != after[k]) >= 3); break;
            case "BoosterOrangeIsida": Assert.True(new[] { 2, 8, 14, 20, 26, 32 }.Count(k => before[k] != after[k]) >= 3); break;
            case "BoosterYellowRa": Assert.Same(target, At(2, 3)); break;
            default: Assert.NotEqual(before, after); break;
        }
    }

    [Fact]
    public void RaTakesNoPressOutsideItsReach()
    {
        var slot = Charged("BoosterYellowRa");
        var before = Cells();
        Program.Click(slot.gameObject);
        Program.Click(At(2, 2).gameObject);
        // (5,5) lies far from (2,2), and the click is expected to report that the cell takes no
        // pointer events; nothing changes and Ra stays selected.
        Assert.Contains("takes no pointer events", Program.Click(At(5, 5).gameObject));
        Engine.RunSeconds(5);
        Assert.Equal(before, Cells());
        Assert.True(Board.PanelBoosters.selected);
    }

    [Fact]
    public void WinningALevelThatUnlocksABoosterShowsTheUnlockWindow()
    {
        var game = MapWithProfile();
        // The cheat jumps to level 5, which is the level won here to reach the unlock window.
        Play("click CheatButton", "type levelNumber 5", "click changeLevelNumber", "click Pyramid1", "wait 4", "click startLevel", "wait 6",
            "click win", "wait 8", "click NextButtonClick", "wait 10");
        Assert.Equal("GameRoom", Engine.ActiveScene);
        var window = Object.FindObjectOfType<BoosterUnlocked>();
        Assert.NotNull(window);
        Assert.NotEmpty(window.rootForBooster.GetComponentsInChildren<BoosterModel>());
        Play("click GoToMap", "wait 4");
        Assert.Equal("Map", Engine.ActiveScene);
    }
}
