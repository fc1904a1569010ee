/*
 * Exercises the server-facing layer directly, without scenes: AltelioHandler requests,
 * InitializationHandler, the statement classes and JsonParser. Play.Await pumps engine frames
 * until each task finishes and then rethrows its failure, so a failed request fails the test at
 * that call. Every test first calls Play.Start, directly or through LoggedIn, which resets the
 * game and clears Play.Logs, so log checks see only that test's messages. Statements are checked
 * as the LRS stored them, read back through Play.Statements.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.xAPI;
using TinCan;
using UnityEngine;
using Xunit;

public class CallsTests
{
    /// <summary>
    /// Gives a fresh game with an authenticated handler; a failed logon throws out of Await here,
    /// before any later request runs.
    /// </summary>
    static AltelioHandler LoggedIn()
    {
        Play.Start();
        AltelioHandler altelio = new AltelioHandler();
        Play.Await(altelio.AsyncAuth(new LogonCredentials { username = Play.LEARNER, password = Play.PASSWORD }));
        return altelio;
    }

    [Fact]
    public void AltelioRequestsReturnTheLearnersData()
    {
        AltelioHandler altelio = LoggedIn();

        // The id returned after logon feeds the user-info and classes requests that follow.
        Altelio.PostLoginData post = Play.Await(altelio.GetPostLoginData());
        Assert.Equal(17, post.id);
        Assert.Equal("Papadopoulos", Play.Await(altelio.GetFullUserInfo(post.id)).last_name);
        UserClasses[] classes = Play.Await(altelio.GetUserClasses(post.id));
        Assert.Equal(new[] { 11, 12 }, classes.Select(c => c.user_class.id));
        // Class 11 is the first id asserted in the classes above.
        LearningSessionsByClass[] sessions = Play.Await(altelio.GetLearningSessionsByClass(11));
        // Sorting makes the check independent of the order in which the server lists the sessions.
        Assert.Equal(new[] { 301, 302, 303 }, sessions.Select(s => s.id).OrderBy(id => id));
        Assert.Contains(sessions, s => s.session_game.id != 3);
        // Uses the first session in returned order, not in the sorted order above.
        Assert.Contains(sessions[0].user_attendances, a => a.user_attendance.last_name == "Papadopoulos");

        // Game hub content is fetched by the ticket, not by the learner's id.
        PrivaNex.GameHubContent content = Play.Await(altelio.GetGameHubData(Play.TICKET));
        Assert.Equal(10, content.Settings[0].Texts.Length);
        // The result is discarded; the check is only that the request completes without throwing.
        Play.Await(altelio.GetZipFile(4242));
    }

    [Fact]
    public void FailedRequestsAreLoggedAndThrow()
    {
        Play.Start();
        AltelioHandler altelio = new AltelioHandler();
        // The wrong password must fault the auth task; ThrowsAny leaves the exception type open.
        Assert.ThrowsAny<Exception>(() => Play.Await(altelio.AsyncAuth(new LogonCredentials { username = Play.LEARNER, password = "x" })));
        Assert.Contains("Invalid Password Given", Play.Logs);
        // The handler whose logon failed is expected to get, and log, a 401.
        Assert.ThrowsAny<Exception>(() => Play.Await(altelio.GetPostLoginData()));
        Assert.Contains(Play.Logs, l => l.Contains("401"));
        // A handler that never logged in asks for an unknown id and is expected to log a 404.
        Assert.ThrowsAny<Exception>(() => Play.Await(new AltelioHandler().GetZipFile(1)));
        Assert.Contains(Play.Logs, l => l.Contains("404"));
    }

    [Fact]
    public void InitializationHandlerGetsTheFullUserInfo()
    {
        Play.Start();
        InitializationHandler handler = new GameObject("Init").AddComponent<InitializationHandler>();
        // Gives the new component one frame in the scene before it is called.
        Play.Run("frames 1");
        // The returned task is not awaited; the shell's wait command lets the game run before the
        // field is read.
        handler.GetDataFromAltelioAsync(new LogonCredentials { username = Play.LEARNER, password = Play.PASSWORD }, null);
        Play.Run("wait");

        // fullUserInfo is private and read by reflection; if it is renamed, GetField returns null
        // and GetValue throws.
        FieldInfo info = typeof(InitializationHandler).GetField("fullUserInfo", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.Equal("nikos.p", ((FullUserInfo)info.GetValue(handler)).username);
    }

    /// <summary>
    /// The actor fields checked below come from this user: the mbox is built from the email and the
    /// name is the first and last names joined.
    /// </summary>
    static readonly User learner = new User { email = "maria@school.example", first_name = "Maria", last_name = "K" };

    /// <summary>
    /// Reparses the file on every call and indexes the parsed list; an index past its end throws.
    /// </summary>
    static JsonValue Template(int index)
    {
        return JsonParser.ParseJson<JsonValue>(Path.Combine(Application.streamingAssetsPath, "StatementsFile.json"))[index];
    }

    [Fact]
    public void EachStatementClassArrivesAtTheLrs()
    {
        Play.Start();
        new SimpleStatement(learner, Template(0)).CreateStatement();
        new ExtendedStatement(learner, Template(7)).CreateStatement();
        new InteractionStatement(learner, Template(1), "Skene").CreateStatement();
        new QuestionStatement(learner, Template(5), "Why?").CreateStatement();
        SimpleStatement six = new SimpleStatement(learner, Template(6));
        // Building HandlerLRS alone is expected to send the statement, since the fifth statement
        // checked carries template 6's verb.
        new HandlerLRS(new Statement { actor = six.Actor, verb = six.Verb, target = six.Activity });

        // The list comes newest first, so reversing the five newest gives sending order: templates
        // 0, 7, 1, 5, 6.
        var sent = Play.Statements().Take(5).Reverse().ToArray();
        Assert.All(sent, s => Assert.Equal("mailto:maria@school.example", (string)s["actor"]["mbox"]));
        Assert.All(sent, s => Assert.Equal("Maria K", (string)s["actor"]["name"]));
        Assert.Equal(new[] { 0, 7, 1, 5, 6 }.Select(i => Template(i).Verb_Id), sent.Select(Play.Verb));
        Assert.Equal("Ancient Theatre", (string)sent[0]["object"]["definition"]["name"]["en-US"]);
        // sent[1] is the ExtendedStatement and sent[3] the QuestionStatement, while the
        // SimpleStatement in sent[0] carries no result.
        Assert.True((bool)sent[1]["result"]["success"]);
        Assert.Equal("Skene", (string)sent[2]["object"]["definition"]["name"]["en-US"]);
        Assert.False((bool)sent[3]["result"]["success"]);
        Assert.Null(sent[0]["result"]);
        Assert.DoesNotContain(Play.Logs, l => l.StartsWith("Statement not sent"));
    }

    [Fact]
    public void JsonParserReadsTheStatementsAndSurvivesAMissingFile()
    {
        Play.Start();
        var statements = JsonParser.ParseJson<JsonValue>(Path.Combine(Application.streamingAssetsPath, "StatementsFile.json"));
        Assert.True(statements.Count >= 9);
        // Every template's verb id must be an absolute URI.
        Assert.All(statements, s => Assert.True(Uri.IsWellFormedUriString(s.Verb_Id, UriKind.Absolute)));

        // A missing file yields an empty collection and a log line rather than an exception.
        Assert.Empty(JsonParser.ParseJson<JsonValue>("missing.json"));
        Assert.Contains("File not loaded!!!", Play.Logs);
    }
}
