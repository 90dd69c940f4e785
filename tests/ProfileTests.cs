using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
    static string Text(string name) => Program.Find(name)?.GetComponent<TMP_Text>()?.text;

    static void ClickSlot(string profile) =>
        Program.Click(Object.FindObjectsOfType<ProfileSlot>().Last(s => s.profileText.text == profile).gameObject);

    [Fact]
    public void CreateProfileChecksTheNameThenWritesTheFiles()
    {
        StartAt("Menu");
        Play("click OK");
        Assert.Equal("The name can't be empty.", Text("messageText"));
        Play("click OK", "type inputField " + new string('a', 36), "click OK");
        Assert.Equal("The name is too long.", Text("messageText"));
        Play("click OK", "type inputField   Anna  ", "click OK");
        Assert.Equal("Anna", Text("CurrenrProfileName"));
        Assert.True(File.Exists(Path.Combine(SaveDir, "Anna.profile")));
        Assert.True(File.Exists(Path.Combine(SaveDir, "profiles.data")));
        Play("click ChangePlayer", "click Create", "type inputField ANNA", "click OK");
        Assert.Equal("A profile with this name already exists.", Text("messageText"));
    }

    [Fact]
    public void CancelWithNoProfileOffersTheExitWindow()
    {
        StartAt("Menu");
        Play("click Cancel");
        Assert.NotNull(Object.FindObjectOfType<ExitGame>());
    }

    [Fact]
    public void SwitchProfileMakesTheSelectedOneCurrent()
    {
        MenuWithProfile("Anna");
        Play("click ChangePlayer", "click Create", "type inputField Bob", "click OK");
        Assert.Equal("Bob", Text("CurrenrProfileName"));
        ClickSlot("Anna");
        Play("click OK");
        Assert.Equal("Anna", Text("CurrenrProfileName"));
        Assert.Equal("Anna", GameManager.Instance.profileManager.profile.name);
    }

    [Fact]
    public void FiveProfilesAreTheMost()
    {
        MenuWithProfile("P1");
        for (int i = 2; i <= 5; i++) Play("click ChangePlayer", "click Create", "type inputField P" + i, "click OK", "click Close");
        Play("click ChangePlayer", "click Create");
        Assert.Equal("You can't have more than five profiles.", Text("messageText"));
    }

    [Fact]
    public void DeleteRemovesTheProfileAndItsFile()
    {
        MenuWithProfile("Anna");
        Play("click ChangePlayer", "click Create", "type inputField Bob", "click OK");
        ClickSlot("Bob");
        Play("click Delete", "click Cancel");
        Assert.Equal(2, GameManager.Instance.profileManager.profiles.Count);
        Play("click Delete", "click OK");
        Assert.False(File.Exists(Path.Combine(SaveDir, "Bob.profile")));
        Assert.Equal("Anna", Text("CurrenrProfileName"));
        ClickSlot("Anna");
        Play("click Delete", "click OK");
        Assert.NotNull(Object.FindObjectOfType<PanelCreateProfile>());
    }

    [Fact]
    public void SavesComeBackAndAnEditedProfileIsRemoved()
    {
        MenuWithProfile("Anna");
        Play("click ChangePlayer", "click Create", "type inputField Bob", "click OK");
        ClickSlot("Anna");
        Play("click OK");
        Engine.Reset();
        StartAt("Menu");
        Assert.Equal("Anna", Text("CurrenrProfileName"));
        Assert.Equal(2, GameManager.Instance.profileManager.profiles.Count);
        File.AppendAllText(Path.Combine(SaveDir, "Anna.profile"), " ");
        Engine.Reset();
        StartAt("Menu");
        Assert.Equal("Anna profile is corrupted and was removed.", Text("messageText"));
        Assert.False(File.Exists(Path.Combine(SaveDir, "Anna.profile")));
        Assert.Equal("Bob", GameManager.Instance.profileManager.currentProfile.profile);
    }
}
