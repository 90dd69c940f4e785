/*
 * Starts the game from its first scene with a fresh save folder, lets the splash run into Load,
 * and checks that Play leads to the Menu, writes profiles.data and asks for a profile.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstSceneLeadsThroughTheSplashAndPlayToTheMenu()
    {
        Scenes.Start();
        Engine.RunSeconds(10);
        Assert.Equal("Load", Engine.ActiveScene);
        var play = Program.Find("PlayButton");
        Assert.NotNull(play);
        Assert.Contains("PlayButton [Image, Button -> LoadScene.OnPressPlay]", Program.Screen());
        Play("click PlayButton", "wait 5");
        Assert.Equal("Menu", Engine.ActiveScene);
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(SaveDir, "profiles.data")));
        Assert.NotNull(Object.FindObjectOfType<PanelCreateProfile>());
    }
}
