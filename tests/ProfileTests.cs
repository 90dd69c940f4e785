/*
 * Exercises profile management from the Menu: creating, switching and deleting profiles, with
 * checks on the name and on the number of profiles. Each step is a player command. Results are
 * read from the message labels, the profile manager, and the .profile and profiles.data files in
 * the test's own save folder. An engine reset followed by StartAt replays a restart, which is how
 * persistence and the handling of an edited profile file are verified.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
    static string Text(string name) => Program.Find(name)?.GetComponent<TMP_Text>()?.text;

    /// <summary>
    /// Clicks the last active profile slot whose label matches the given name.
    /// </summary>
    static void ClickSlot(string profile) =>
        Program.Click(All<ProfileSlot>().Last(s => s.profileText.text == profile).gameObject);

    [Fact]
    public void CreateProfileChecksTheNameThenWritesTheFiles()
    {
        StartAt("Menu");
        Play("click createProfile");
        Assert.Equal("The name can't be empty.", Text("messageText"));
        // A 36-character name is over the length limit; OKButton first dismisses the previous
        // message.
        Play("click OKButton", "type inputField " + new string('a', 36), "click createProfile");
        Assert.Equal("The name is too long.", Text("messageText"));
        // Surrounding spaces are trimmed, so the profile is named without them.
        Play("click OKButton", "type inputField   Anna  ", "click createProfile");
        Assert.Equal("Anna", Text("CurrenrProfileName"));
        Assert.True(File.Exists(Path.Combine(SaveDir, "Anna.profile")));
        Assert.True(File.Exists(Path.Combine(SaveDir, "profiles.data")));
        // The same name in capitals is rejected, so the duplicate check ignores case.
        Play("click ChangePlayer", "click create", "type inputField ANNA", "click createProfile");
        Assert.Equal("A profile with this name already exists.", Text("messageText"));
    }

    [Fact]
    public void CancelWithNoProfileOffersTheExitWindowAndStartAsksForOne()
    {
        StartAt("Menu");
        Play("click onCancel");
        Assert.NotNull(Object.FindObjectOfType<ExitGame>());
        // Dismissing the exit window and pressing StartMap without a profile leads to the name
        // input; once a profile is created, StartMap reaches the mode choice.
        Play("click OnDeactivated", "click StartMap", "type inputField Anna", "click createProfile", "click StartMap");
        Assert.NotNull(Object.FindObjectOfType<GameModePanel>());
    }

    [Fact]
    public void FiveProfilesAreTheMost()
    {
        MenuWithProfile("P1");
        // Profiles P2 to P5 are added after P1, and each creation closes its window with
        // OnDeactivated.
        for (int i = 2; i <= 5; i++) Play("click ChangePlayer", "click create", "type inputField P" + i, "click createProfile", "click OnDeactivated");
        Play("click ChangePlayer", "click create");
        Assert.Equal("You can't have more than five profiles.", Text("messageText"));
    }

    [Fact]
    public void DeleteRemovesTheProfileAndItsFile()
    {
        MenuWithProfile("Anna");
        Play("click ChangePlayer", "click create", "type inputField Bob", "click createProfile");
        ClickSlot("Bob");
        Play("click delete", "click onCancel");
        Assert.Equal(2, GameManager.Instance.profileManager.profiles.Count);
        // Cancel kept both profiles; confirming deletes the file and makes the remaining profile
        // current.
        Play("click delete", "click onOk");
        Assert.False(File.Exists(Path.Combine(SaveDir, "Bob.profile")));
        Assert.Equal("Anna", Text("CurrenrProfileName"));
        ClickSlot("Anna");
        Play("click delete", "click onOk");
        // Deleting the only profile left opens the create-profile panel.
        Assert.NotNull(Object.FindObjectOfType<PanelCreateProfile>());
    }

    [Fact]
    public void SwitchedProfileStaysCurrentAfterARestartAndAnEditedOneIsRemoved()
    {
        MenuWithProfile("Anna");
        Play("click ChangePlayer", "click create", "type inputField Bob", "click createProfile");
        Assert.Equal("Bob", Text("CurrenrProfileName"));
        ClickSlot("Anna");
        Play("click ok");
        Assert.Equal("Anna", Text("CurrenrProfileName"));
        Assert.Equal("Anna", GameManager.Instance.profileManager.profile.name);
        Engine.Reset();
        StartAt("Menu");
        Assert.Equal("Anna", Text("CurrenrProfileName"));
        Assert.Equal(2, GameManager.Instance.profileManager.profiles.Count);
        // Appending one space changes the saved file, so on the next start it is reported as
        // corrupted and deleted, and the other profile becomes current.
        File.AppendAllText(Path.Combine(SaveDir, "Anna.profile"), " ");
        Engine.Reset();
        StartAt("Menu");
        Assert.Equal("Anna profile is corrupted and was removed.", Text("messageText"));
        Assert.False(File.Exists(Path.Combine(SaveDir, "Anna.profile")));
        Assert.Equal("Bob", GameManager.Instance.profileManager.currentProfile.profile);
    }
}
