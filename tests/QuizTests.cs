/*
 * Runs the theme 17 quiz that touching Artifact17 opens, with the questions read straight from
 * questions.json and filtered to the guest's language and school type so they match what the game
 * shows. Answer turns a question index and a right or wrong choice into a click on an option
 * button, and the tests check score, signs, tab colours, stored statements, the reward and the
 * theme state kept by SettingsModel. Most answer steps are followed by 60 frames so the check or
 * wrong sign clears and the quiz moves on before the next click.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The quiz of theme 17 (five questions) for a guest, who plays in Greek.
/// </summary>
public class QuizTests
{
    /// <summary>
    /// Keeps the file's order, which is taken to be the order in which the quiz shows the
    /// questions.
    /// </summary>
    static readonly Questions[] koilon = JsonHelper.FromJson<Questions>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "questions.json")))
        .Where(q => q.theme == 17 && q.language == 2 && q.school_type == 1).ToArray();

    static SettingsController Controller => Play.Get<SettingsController>("MVC");

    static void OpenKoilon()
    {
        Play.Guest();
        Play.Run("goto Artifact17");
    }

    static string Answer(int question, bool right)
    {
        int correct = koilon[question].correct;
        // The wrong option is the one after the correct one, wrapping: correct 4 of 4 options
        // gives 4 % 4 + 1 = 1, and correct 2 gives 3; it differs from the right one whenever there
        // are at least two options.
        return "click Option" + (right ? correct : correct % koilon[question].options.Count + 1);
    }

    [Fact]
    public void AnsweringScoresSendsStatementsAndMovesOn()
    {
        OpenKoilon();
        Assert.Equal("Κοίλον", Play.Text("QuestionTitle"));
        Assert.Equal(koilon[0].question, Play.Text("Question"));
        // One tab per question, five for this theme.
        Assert.Equal(5, Enumerable.Range(1, 5).Count(i => GameObject.Find("Tab" + i) != null));

        Play.Run(Answer(0, true));
        Assert.Equal("1", Play.Text("ScoreVal"));
        // A right answer raises the score to 1 and shows the check sign.
        Assert.True(Play.Get<Image>("CheckSign").enabled);
        var right = Play.Statements().First();
        Assert.EndsWith("answered", Play.Verb(right));
        // The statement's object name is the question's own text.
        Assert.Equal(koilon[0].question, (string)right["object"]["definition"]["name"]["en-US"]);
        Assert.True((bool)right["result"]["success"]);

        // A second click while the sign is shown is ignored.
        Play.Run(Answer(0, false), "frames 60");
        Assert.False(Play.Get<Image>("CheckSign").enabled);
        // After the 60 frames the sign is gone and the quiz has moved on to the second question.
        Assert.Equal(koilon[1].question, Play.Text("Question"));
        // Only as many option buttons exist as the question has options, up to four.
        Assert.Equal(koilon[1].options.Count, Enumerable.Range(1, 4).Count(i => GameObject.Find("Option" + i) != null));

        // A wrong answer leaves the score at 1, sends a failed statement and marks that question's
        // tab red.
        Play.Run(Answer(1, false));
        Assert.Equal("1", Play.Text("ScoreVal"));
        Assert.True(Play.Get<Image>("WrongSign").enabled);
        Assert.False((bool)Play.Statements().First()["result"]["success"]);
        Assert.Equal(Color.red, Play.Get<Image>("Tab2").color);

        // Back at the answered first question, its right answer shows in green and takes no click.
        Play.Run("frames 60", "click Tab1");
        Assert.Equal(Color.green, Play.Get<Image>("Option" + koilon[0].correct).color);
        // The reply shows that an answered question takes no new answer.
        Assert.Equal("Option" + koilon[0].correct + " takes no click", Play.Run(Answer(0, true)));
    }

    [Fact]
    public void NavigationWrapsAroundAndTabsJump()
    {
        OpenKoilon();
        // Going back from the first question wraps to the fifth, and going forward from there
        // wraps to the first.
        Play.Run("click PreviousButton");
        Assert.Equal(koilon[4].question, Play.Text("Question"));
        Play.Run("click NextButton");
        Assert.Equal(koilon[0].question, Play.Text("Question"));
        Play.Run("click Tab3");
        Assert.Equal(koilon[2].question, Play.Text("Question"));
        Assert.Equal(1f, Play.Get<RectTransform>("Tab3").anchorMax.y);
        // Starting from the third question, three steps forward go to the fourth, the fifth and
        // back to the first.
        Play.Run("click NextButton", "click NextButton", "click NextButton");
        Assert.Equal(koilon[0].question, Play.Text("Question"));
    }

    [Fact]
    public void AllRightAtFirstTryGivesTheRewardAndThemeState3()
    {
        OpenKoilon();
        for (int i = 0; i < koilon.Length; i++)
        {
            Play.Run(Answer(i, true), "frames 60");
        }

        // Five right first answers give a score of 5 and one reward, close the quiz and colour the
        // minimap point green.
        Assert.Equal("5", Play.Text("ScoreVal"));
        Assert.Equal("x 1", Play.Text("RewardText"));
        Assert.True(Play.Get<Image>("Reward").enabled);
        Assert.False(Play.Get<Canvas>("QuestionCanvas").enabled);
        Assert.Equal(new Color(0, 255, 0, 255), Play.Get<Renderer>("IP17").material.color);
    }

    [Fact]
    public void SecondTriesEarnNoRewardButCompleteTheTheme()
    {
        OpenKoilon();
        Play.Run(Answer(0, false), "frames 60");
        // Answering the first question wrongly, then the rest rightly, leaves the theme at state 2
        // with a score of 4.
        for (int i = 1; i < koilon.Length; i++)
        {
            Play.Run(Answer(i, true), "frames 60");
        }
        Assert.Equal(2, Play.Get<SettingsModel>("MVC").GetThemeState(17));
        // Touching another artifact and coming back reopens the quiz, and answering the missed
        // question rightly gives the fifth point and state 3, but no reward.
        Play.Run("goto Artifact16", "goto Artifact17", Answer(0, true), "frames 60");

        Assert.Equal("x 0", Play.Text("RewardText"));
        Assert.Equal("5", Play.Text("ScoreVal"));
        Assert.Equal(3, Play.Get<SettingsModel>("MVC").GetThemeState(17));
    }

    [Fact]
    public void ClosingEarlyLeavesThemeState2AndUnlocksThePlayer()
    {
        OpenKoilon();
        // Closing after one answer must hide the quiz, leave state 2, colour the point red and let
        // the player walk again.
        Play.Run(Answer(0, true), "frames 60", "click CloseQuizButton");

        Assert.False(Play.Get<Canvas>("QuestionCanvas").enabled);
        Assert.Equal(2, Play.Get<SettingsModel>("MVC").GetThemeState(17));
        Assert.Equal(new Color(255, 0, 0, 255), Play.Get<Renderer>("IP17").material.color);
        float z = GameObject.Find("Player").transform.position.z;
        Play.Run("key W 10");
        Assert.True(GameObject.Find("Player").transform.position.z > z);
    }

    [Fact]
    public void ThemeWithoutQuestionsIsDoneAtOnce()
    {
        Play.Guest();
        // Artifact 4's theme has no questions for the guest, so touching it completes the theme
        // without opening the quiz.
        Play.Run("goto Artifact4");

        Assert.False(Play.Get<Canvas>("QuestionCanvas").enabled);
        Assert.Equal(3, Play.Get<SettingsModel>("MVC").GetThemeState(4));
        Assert.Equal(new Color(0, 255, 0, 255), Play.Get<Renderer>("IP4").material.color);
    }
}
