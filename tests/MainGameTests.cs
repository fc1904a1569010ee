/*
 * Plays the MainGame scene as a guest or as a learner and checks settings, movement, camera,
 * minimap, artifact counting and the tutorial through the objects' components and texts. Movement
 * ranges assume each shell frame advances about 0.02 s, so 50 frames move a walk speed of 3 about
 * 3 units, and the FPS check reads about 50. The static accessors look objects up again on every
 * use because each test starts a new game, so a cached reference would point at the previous
 * game's objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainGameTests
{
    /// <summary>
    /// Looks up the object again on each access, since every test builds a new scene.
    /// </summary>
    static SettingsController Controller => Play.Get<SettingsController>("MVC");
    static Transform Player => GameObject.Find("Player").transform;
    static Language El => Play.Get<LanguageManager>("LanguageManager").El;

    [Fact]
    public void GuestPlaysOnTheDefaultSettings()
    {
        Play.Guest();

        PlayerController player = Play.Get<PlayerController>("Player");
        Assert.Equal(3f, player.walkSpeed);
        Assert.Equal(5f, player.runSpeed);
        Assert.Equal(4000, player.jumpHeight);
        Assert.Equal(300f, Play.Get<CameraFollow>("CameraBase").inputSensitivity);
        Assert.Equal(22, Controller.getFontSize());
        // A guest gets language 2 and school type 1, the same values the quiz tests filter
        // questions by.
        Assert.Equal(2, Controller.GetLanguage());
        Assert.Equal(1, Controller.GetSchoolType());
    }

    [Fact]
    public void LearnersSavedPreferencesAreApplied()
    {
        // These values come from the learner's saved preferences on the server, not from guest
        // defaults.
        Play.Login();

        PlayerController player = Play.Get<PlayerController>("Player");
        Assert.Equal(28, Controller.getFontSize());
        Assert.Equal(28f, Play.Get<Slider>("FontSizeSlider").value);
        Assert.Equal(Color.red, Controller.getFontColor());
        Assert.Equal(FontStyle.Bold, Controller.getFontStyle());
        Assert.Equal("Verdana", Play.Get<Text>("ScoreVal").font.name);
        Assert.Equal(3f, player.walkSpeed);
        Assert.Equal(6f, player.runSpeed);
        Assert.Equal(5000, player.jumpHeight);
        Assert.Equal(450f, Play.Get<CameraFollow>("CameraBase").inputSensitivity);
        Assert.Equal(75f, Camera.main.fieldOfView);
        Assert.Equal(0f, Play.Get<Light>("Directional Light").shadowStrength);
        // No Rewarding object is expected for this learner.
        Assert.Null(GameObject.Find("Rewarding"));
    }

    [Fact]
    public void MainTextsAreTranslatedAndTheLanguageSwitches()
    {
        Play.Guest();
        Language en = Play.Get<LanguageManager>("LanguageManager").En;
        // A guest starts with the El texts.
        Assert.Equal(El.score, Play.Text("ScoreLabel"));
        Assert.Equal(El.medium, Play.Text("FontSizeLabel"));
        Assert.Equal(El.fullmaptext, Play.Text("fullMapText"));

        Play.Run("click EnglishButton");
        Assert.Equal(en.score, Play.Text("ScoreLabel"));
        Assert.Equal(en.black, Play.Get<Dropdown>("FontColorDropdown").options[0].text);

        // LanguageButton switches back from English, so it changes the language rather than
        // choosing one.
        Play.Run("click LanguageButton");
        Assert.Equal(El.score, Play.Text("ScoreLabel"));
    }

    [Fact]
    public void LoadingScreenShowsItsTextsAndClosesOnAClick()
    {
        // The second learner's logon leaves the loading screen open, showing its ready text.
        Play.Login(Play.LEARNER_F, Play.PASSWORD_F);
        Assert.Equal(El.loadingtext, Play.Text("LoadingText"));
        Assert.Equal(El.readyloginf, Play.Text("LoadingContinue"));
        Assert.True(Play.Get<Canvas>("LoadingCanvas").enabled);

        Play.Run("mouse 0");
        Assert.False(Play.Get<Canvas>("LoadingCanvas").enabled);
        // The click is expected to log Still Running as the loading canvas closes.
        Assert.Contains("Still Running", Play.Logs);
    }

    [Fact]
    public void PlayerWalksRunsTurnsAndJumps()
    {
        Play.Guest();
        // Holds W for 50 frames: at walk speed 3 and about 0.02 s a frame, that is about 3 units,
        // so the range is 2.5 to 3.1.
        Play.Run("key W 50");
        float walked = Player.position.z;
        Assert.InRange(walked, 2.5f, 3.1f);

        Play.Run("key LeftShift+W 50");
        // Running at 5 for the same 50 frames adds about 5 units.
        Assert.InRange(Player.position.z - walked, 4.5f, 5.1f);

        Play.Run("key D 25");
        // Holding D for 25 frames is expected to turn the player by 60 to 75 degrees.
        Assert.InRange(Player.eulerAngles.y, 60f, 75f);

        Play.Run("key Space");
        Assert.True(Player.position.y > 1.01f);
        // Space in mid-air adds no second jump, and the landing allows the next one.
        Play.Run("frames 10", "key Space", "frames 50");
        // Compared to two decimals: the player is back on the ground at height 1.
        Assert.Equal(1f, Player.position.y, 2);
        Play.Run("key Space");
        Assert.True(Player.position.y > 1.01f);
    }

    [Fact]
    public void CameraTurnsWithTheMouseSwitchesPersonAndFreezes()
    {
        Play.Guest();
        // Mouse X at 1 for 10 frames at sensitivity 300 gives 300 × 1 × 10 × 0.02 = 60 degrees,
        // hence 59 to 61.
        Play.Run("axis Mouse X 1 10");
        float turned = GameObject.Find("CameraBase").transform.eulerAngles.y;
        Assert.InRange(turned, 59f, 61f);

        // Each Camera press switches between first person (distance 0) and third person (distance
        // 2); two frames let the change apply.
        Play.Run("button Camera", "frames 2");
        Assert.Equal(0f, Play.Get<ThirdPersonCamera>("CameraPivot").dstFromTarget);
        Play.Run("button Camera", "frames 2");
        Assert.Equal(2f, Play.Get<ThirdPersonCamera>("CameraPivot").dstFromTarget);

        Play.Run("click FreezeCameraButton", "axis Mouse X 1 10");
        // Frozen, the same mouse input must leave the yaw unchanged to three decimals.
        Assert.Equal(turned, GameObject.Find("CameraBase").transform.eulerAngles.y, 3);
        Play.Run("click UnfreezeCameraButton");
        // Unfreezing must bring back the sensitivity of 300.
        Assert.Equal(300f, Play.Get<CameraFollow>("CameraBase").inputSensitivity);
    }

    [Fact]
    public void CameraIsKeptInFrontOfAWallBehindIt()
    {
        Play.Guest();
        Play.Run("frames 100");
        // With nothing in the way the camera keeps its full distance of 2 and is expected to log
        // hitting the player.
        Assert.Equal(2f, Play.Get<CameraCollision>("Main Camera").distance, 2);
        Assert.Contains("Hit this target: Player", Play.Logs);

        // The pivot stands 2 behind the player, and the wall's face 0.9 behind the pivot.
        Player.position = new Vector3(0, 1, -8.6f);
        Play.Run("frames 200");
        // The wall 0.9 behind the pivot must pull the camera in to 0.7 to 0.85, just short of the
        // wall's face.
        Assert.InRange(Play.Get<CameraCollision>("Main Camera").distance, 0.7f, 0.85f);
    }

    [Fact]
    public void ColumnHidingThePlayerFadesAndTheSignTogglesOnZ()
    {
        Play.Guest();
        Play.Run("frames 20");
        GameObject column = GameObject.Find("Column");
        Vector3 camera = Camera.main.transform.position;
        // Puts the column on the line from the camera to the player, 1.2 units from the camera, so
        // it blocks the view.
        column.transform.position = camera + (Player.position - camera).normalized * 1.2f;
        Play.Run("frames 1");
        // A blocking column is drawn at half alpha, then back at full alpha once it is moved out
        // of the way.
        Assert.Equal(0.5f, column.GetComponent<Renderer>().material.color.a);
        Assert.Contains("Hit this target: Column", Play.Logs);

        column.transform.position = new Vector3(12, 1.5f, 0);
        Play.Run("frames 1");
        Assert.Equal(1f, column.GetComponent<Renderer>().material.color.a);

        GameObject sign = GameObject.Find("Sign");
        // Each Z press flips the sign's active state.
        Play.Run("key Z");
        Assert.False(sign.activeSelf);
        Play.Run("key Z");
        Assert.True(sign.activeSelf);
    }

    [Fact]
    public void CursorLockKeysAndFpsCounter()
    {
        Play.Guest();
        // Key 1 locks and hides the cursor, and key 2 frees and shows it.
        Play.Run("key 1");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Play.Run("key 2");
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);

        Play.Run("frames 60");
        // At about 0.02 s a frame, 60 frames give a reading of about 50.
        Assert.InRange(int.Parse(Play.Text("FPSText")), 49, 52);
    }

    [Fact]
    public void NearbyArtifactIsMarkedOnTheMinimap()
    {
        Play.Guest();
        // Places the player 2.5 units from the artifact, close enough to count as near but without
        // touching it.
        Player.position = GameObject.Find("Artifact5").transform.position + new Vector3(2.5f, 0, 0);
        Play.Run("frames 1");

        Assert.Equal(new Color(0, 0, 255, 255), Play.Get<Renderer>("IP5").material.color);
        // Interest point state 1 marks near; FoundText stays 0 because being near is not finding.
        Assert.Equal(1, Controller.getInterestPointState(GameObject.Find("Artifact5")));
        Assert.True(Play.Get<AudioSource>("NearBySound").isPlaying);
        Assert.Equal("0", Play.Text("FoundText"));
    }

    [Fact]
    public void TouchingArtifactsCountsThemAndTheSeventeenthSendsAllFound()
    {
        Play.Guest();
        Play.Run("goto Artifact9");
        Assert.Equal("1", Play.Text("FoundText"));
        Assert.True(Play.Get<Canvas>("QuestionCanvas").enabled);
        // Touching an artifact sends an interacted statement for it, taken here as the newest.
        var touched = Play.Statements().First();
        Assert.EndsWith("interacted", Play.Verb(touched));
        Assert.Equal("Skene", (string)touched["object"]["definition"]["name"]["en-US"]);

        // Touching artifact 9 again does not raise the count.
        Play.Run("goto Artifact10", "goto Artifact9");
        Assert.Equal("2", Play.Text("FoundText"));

        int allFound = AllFoundStatements();
        // Before each new artifact the all-found count must not have changed; the 17th distinct
        // touch is the first that may send it.
        foreach (int i in Enumerable.Range(1, 17).Except(new[] { 9, 10 }))
        {
            Assert.Equal(allFound, AllFoundStatements());
            Play.Run("goto Artifact" + i);
        }
        Assert.Equal("17", Play.Text("FoundText"));
        Assert.Contains("The learner found all the artifacts of the theatre", Play.Logs);
        Assert.Equal(allFound + 1, AllFoundStatements());

        // An 18th artifact still counts, but no second all-found statement is sent.
        Play.Run("goto Artifact18");
        Assert.Equal("18", Play.Text("FoundText"));
        Assert.Equal(allFound + 1, AllFoundStatements());
        Assert.Equal(" " + Scenes.ARTIFACTS, Play.Text("TotalText"));
    }

    [Fact]
    public void TutorialGoesThroughKeysThenTheStage()
    {
        Play.Guest();
        Assert.Equal("Walk with W, A, S and D.", Play.Text("TutorialText"));
        // Pressing only three of the four walking keys leaves the first step in place.
        Play.Run("key w", "key a", "key s", "frames 150");
        Assert.Equal("Walk with W, A, S and D.", Play.Text("TutorialText"));

        Play.Run("key d", "frames 150");
        Assert.Equal("Jump with Space.", Play.Text("TutorialText"));
        // Reaching the stage and pressing space moves the tutorial to its stage step.
        Play.Run("goto StageTutorial", "key space", "frames 150");
        Assert.Equal("Walk to the stage in front of you.", Play.Text("TutorialText"));

        Play.Run("goto Artifact1", "goto StageTutorial");
        // Touching an artifact and then the stage ends the tutorial with an empty text.
        Assert.Equal("", Play.Text("TutorialText"));
    }

    /// <summary>
    /// Counts stored statements whose object is the all-artifacts activity.
    /// </summary>
    static int AllFoundStatements()
    {
        return Play.Statements().Count(s => (string)s["object"]["id"] == "http://theatre-game.example/activities/all-artifacts");
    }
}
