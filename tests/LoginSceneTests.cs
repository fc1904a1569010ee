/*
 * Drives the Login scene through Play's shell commands (type, click, key, frames, wait) and checks
 * the scene, texts, logs and stored statements that result. A good logon or the Ctrl+F6 guest
 * entry is expected to load MainGame and send a logged-in statement, while a failed logon keeps
 * the Login scene with a message. Each test begins from a fresh game through Play.Start or a Play
 * helper that calls it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class LoginSceneTests
{
    [Fact]
    public void LearnerLogsInWithMailAndPasswordAndIsSentALogOnStatement()
    {
        Play.Login();

        Assert.Equal("MainGame", SceneManager.GetActiveScene().name);
        Assert.Equal("nikos.p", Play.Text("UsernameText"));
        // Play.Statements lists newest first, so First picks the most recent log-on.
        var logOn = Play.Statements().First(s => Play.Verb(s).EndsWith("logged-in"));
        Assert.Equal("mailto:" + Play.LEARNER, (string)logOn["actor"]["mbox"]);
        Assert.Equal("Nikos Papadopoulos", (string)logOn["actor"]["name"]);
        // The object id is the game activity, not a per-learner one.
        Assert.Equal("http://theatre-game.example/activities/game", (string)logOn["object"]["id"]);
    }

    /// <summary>
    /// Each row gives credentials, the expected log message and the expected on-screen failure
    /// text.
    /// </summary>
    [Theory]
    [InlineData(Play.LEARNER, "wrong", "Invalid Password Given", "Wrong password.")]
    [InlineData("nobody@school.example", Play.PASSWORD, "Non existing Email Given", "User not found.")]
    public void WrongPasswordOrUnknownMailWithEnterIsLoggedAndTheGameStays(string mail, string password, string message, string shown)
    {
        Play.Start();
        // Return in the password field submits in place of clicking LoginButton.
        Play.Run("type MailField " + mail, "type PassField " + password, "key Return", "wait");

        Assert.Contains(message, Play.Logs);
        Assert.Equal(shown, Play.Text("failureText"));
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
        // The login button still existing confirms the form stays usable for another try.
        Assert.NotNull(GameObject.Find("LoginButton"));
    }

    [Fact]
    public void GuestEntersWithCtrlF6()
    {
        // Play.Guest types no ticket and presses LeftControl+F6.
        Play.Guest();

        Assert.Equal("MainGame", SceneManager.GetActiveScene().name);
        Assert.Equal("Guest", Play.Text("UsernameText"));
        var logOn = Play.Statements().First(s => Play.Verb(s).EndsWith("logged-in"));
        // A guest is sent under a fixed anonymous actor rather than no actor.
        Assert.Equal("mailto:anonymous@guest.example", (string)logOn["actor"]["mbox"]);
        Assert.Equal("Anonymous Guest", (string)logOn["actor"]["name"]);
    }

    [Fact]
    public void MenuLanguageButtonsTranslateTheMenu()
    {
        Play.Start();
        Assert.Equal("Log in", Play.Text("LoginButtonText"));

        // The buttons retranslate the menu in place; no scene reload is involved.
        Play.Run("click GreekButton");
        Assert.Equal("Σύνδεση", Play.Text("LoginButtonText"));
        Assert.Equal("Το Αρχαίο Ελληνικό Θέατρο", Play.Text("Title"));

        Play.Run("click EnglishButton");
        Assert.Equal("The Ancient Greek Theatre", Play.Text("Title"));
    }

    [Fact]
    public void RegisterOpensThePortalAndExitQuits()
    {
        Play.Start();
        Play.Run("click RegisterButton");
        // Opening the register page is checked through its logged OpenURL message.
        Assert.Contains("OpenURL: https://portal.example/register", Play.Logs);
        Assert.False(EngineHost.QuitRequested);

        Play.Run("click ExitButton");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void TabMovesBetweenTheFields()
    {
        Play.Start();
        // The mail field is selected by the click first, so Tab order starts from it.
        Play.Run("click MailField", "key Tab");
        Assert.Equal("PassField", EventSystem.current.currentSelectedGameObject.name);

        Play.Run("key Tab");
        Assert.Equal("TicketField", EventSystem.current.currentSelectedGameObject.name);
    }

    [Fact]
    public void CreditsCloseButtonWorksOnlyAfterTenSeconds()
    {
        Play.Start();
        Play.Run("click CreditsButton");
        // Run returns the shell's reply; this one means the close button refused the click.
        Assert.Equal("CloseCreditsButton takes no click", Play.Run("click CloseCreditsButton"));
        Assert.True(Play.Get<Canvas>("Credits").enabled);

        // The 500 frames are expected to pass the close button's delay.
        Play.Run("frames 500", "click CloseCreditsButton");
        Assert.False(Play.Get<Canvas>("Credits").enabled);
    }

    [Fact]
    public void GuestWithAGameHubTicketSeesTheThemesInfoInTheGamesLanguage()
    {
        // The ticket is typed before Ctrl+F6, so the guest's session carries game hub content; the
        // info shown is expected in Greek.
        Play.Guest(Play.TICKET);
        Play.Run("goto Artifact17");

        Assert.True(Play.Get<Canvas>("InfoCanvas").enabled);
        Assert.Equal("Το κοίλον", Play.Text("InfoTitle"));
        Assert.StartsWith("Το κοίλον είναι", Play.Text("InfoText"));
    }
}
