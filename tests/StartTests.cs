using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstSceneLeadsThroughTheSplashToThePlayButton()
    {
        Scenes.Start();
        Engine.RunSeconds(10);
        Assert.Equal("Load", Engine.ActiveScene);
        var play = Program.Find("PlayButton");
        Assert.NotNull(play);
        Assert.Contains("PlayButton [Image, Button -> LoadScene.OnPressPlay]", Program.Screen());
        Assert.Equal("No such object: NoSuchThing", Program.Run("click NoSuchThing"));
    }
}
