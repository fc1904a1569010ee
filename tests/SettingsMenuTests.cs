/*
 * Drives the in-game settings menu as a guest through shell set and click commands and checks the
 * values reaching texts, player, camera, lighting and SettingsController. Sliders and toggles are
 * set directly by name, so each check follows one control's change. The accessors look objects up
 * again on every use because each test builds a new game.
 */
using UnityEngine;
using Xunit;

public class SettingsMenuTests
{
    static SettingsController Controller => Play.Get<SettingsController>("MVC");
    static PlayerController Player => Play.Get<PlayerController>("Player");
    static Language El => Play.Get<LanguageManager>("LanguageManager").El;

    [Fact]
    public void MenuControlsChangeTheGame()
    {
        Play.Guest();
        // The quiz is opened first so the Question text exists to show the font changes; dropdown
        // entry 4 is expected to be blue.
        Play.Run("goto Artifact17", "set FontSizeSlider 30", "set FontColorDropdown 4", "click BoldButton");
        Assert.Equal(30, Play.Get<UnityEngine.UI.Text>("Question").fontSize);
        Assert.Equal(Color.blue, Play.Get<UnityEngine.UI.Text>("Question").color);
        Assert.Equal(FontStyle.Bold, Play.Get<UnityEngine.UI.Text>("Question").fontStyle);
        Assert.Equal(El.large, Play.Text("FontSizeLabel"));

        // The two toggles combine into BoldAndItalic.
        Play.Run("set BoldToggle true", "set ItalicToggle true");
        Assert.Equal(FontStyle.BoldAndItalic, Controller.getFontStyle());

        // Brightness 0.5 is expected to become a grey ambient light of 0.5.
        Play.Run("set SpeedSlider 2", "set MouseSlider 150", "set BrightnessSlider 0.5", "set FovSlider 90", "set ShadowsToggle false");
        Assert.Equal(2f, Controller.GetMovementSpeed());
        Assert.Equal(El.slow, Play.Text("SpeedLabel"));
        Assert.Equal(150f, Play.Get<CameraFollow>("CameraBase").inputSensitivity);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), RenderSettings.ambientLight);
        Assert.Equal(90f, Camera.main.fieldOfView);
        Assert.Equal(0f, Play.Get<Light>("Directional Light").shadowStrength);
    }

    [Fact]
    public void LabelsFollowTheFontSizeAndSpeedThresholds()
    {
        Play.Guest();
        (string slider, float value, string label, string text)[] cases =
        {
            ("FontSizeSlider", 17, "FontSizeLabel", El.small), ("FontSizeSlider", 18, "FontSizeLabel", El.medium),
            ("FontSizeSlider", 22, "FontSizeLabel", El.medium), ("FontSizeSlider", 23, "FontSizeLabel", El.large),
            ("SpeedSlider", 2.9f, "SpeedLabel", El.slow), ("SpeedSlider", 3, "SpeedLabel", El.normal),
            ("SpeedSlider", 4.9f, "SpeedLabel", El.normal), ("SpeedSlider", 5, "SpeedLabel", El.fast),
        };
        // Traces the label boundaries: font size 17 is small, 18 to 22 medium and 23 large; speed
        // below 3 is slow, 3 to below 5 normal and 5 fast.
        foreach (var c in cases)
        {
            // Invariant culture keeps 2.9 written with a dot, whatever the machine's culture.
            Play.Run("set " + c.slider + " " + c.value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal(c.text, Play.Text(c.label));
        }
    }

    [Fact]
    public void SpeedKeepsTheRunChoice()
    {
        Play.Guest();
        SettingsModel model = Play.Get<SettingsModel>("MVC");
        // Speed 2 with running on is expected to give a run speed of 4.
        Play.Run("set SpeedSlider 2");
        Assert.Equal(4f, model.RunSpeed);
        Assert.True(Controller.GetRunState());

        // Turning run off and raising the speed to 4 still leaves a run speed of 4, while the run
        // state reads false.
        Play.Run("set RunToggle false", "set SpeedSlider 4");
        Assert.Equal(4f, model.RunSpeed);
        Assert.False(Controller.GetRunState());
    }

    [Fact]
    public void SpeedAndRunReachThePlayer()
    {
        Play.Guest();
        Transform player = Player.transform;
        // At speed 1, 50 frames of W cover about 1 unit.
        Play.Run("set SpeedSlider 1", "key W 50");
        float walked = player.position.z;
        Assert.InRange(walked, 0.8f, 1.1f);
        Play.Run("key Space");
        Assert.True(player.position.y > 1.01f);

        // The 100 frames let the jump land; with run off, Shift+W moves no faster than walking,
        // about 1 unit again.
        Play.Run("frames 100", "set RunToggle false", "key LeftShift+W 50");
        Assert.InRange(player.position.z - walked, 0.8f, 1.1f);
    }

    [Fact]
    public void BoldAndItalicToggleEachOther()
    {
        Play.Guest();
        (string button, FontStyle style)[] steps =
        {
            ("BoldButton", FontStyle.Bold), ("ItalicButton", FontStyle.BoldAndItalic), ("BoldButton", FontStyle.Italic),
            ("ItalicButton", FontStyle.Normal), ("ItalicButton", FontStyle.Italic), ("ItalicButton", FontStyle.Normal),
        };
        // Each button flips its own style: Bold, then adding Italic, removing Bold, removing
        // Italic, and Italic on and off again.
        foreach (var step in steps)
        {
            Play.Run("click " + step.button);
            Assert.Equal(step.style, Controller.getFontStyle());
        }
    }

    [Fact]
    public void GuestAndMissingLearnerGetGuestDefaults()
    {
        Play.Guest();
        Data data = Play.Get<Data>("Data");
        // With the user cleared and language 1 set, rebuilding the model must fall back to guest
        // defaults, language 2 and school type 1.
        data.setUser(null);
        Controller.SetLanguage(1);
        Controller.CreateModel();

        Assert.Equal("Guest", Play.Text("UsernameText"));
        Assert.Equal(2, Controller.GetLanguage());
        Assert.Equal(1, Controller.GetSchoolType());
        Assert.Null(Controller.GetUser());
    }
}
