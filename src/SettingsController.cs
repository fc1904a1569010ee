/*
 * Keeps the player's settings in a SettingsModel on the same object and pushes them into the
 * scene. Movement goes to the PlayerController and CameraFollow, text style to the info and
 * question handlers, sound to audio sources, and light, shadow and field of view to the renderer
 * and camera. Awake fetches the model and CameraFollow, and Start finds the remaining scene
 * objects, so the other methods assume Start has run. CreateModel fills the model either with
 * defaults or from the user's stored preferences. Each frame ScanNearby marks interest points the
 * player walks near and recolours their mini-map markers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour
{
    /// <summary>
    /// Same value that InitMovement gives for "medium" and for any unrecognised sensitivity label.
    /// </summary>
    private const float DEFAULT_MOUSE_SENSITIVITY = 300f;
    /// <summary>
    /// Language 2 is the one chosen for the "el" code, and it is also used for guests and unknown
    /// codes; ScrollLanguage flips between 1 and 2.
    /// </summary>
    private const int DEFAULT_LANGUAGE = 2;
    private SettingsModel model;

    private Data data;
    private List<Material> everyMaterial;
    private List<Color> matColors;
    private Shader outline;

    private GameObject player;
    private PlayerController playerController;
    private MainLocalizations localize;

    private User user;
    private Text totalArtifacts;
    private Text foundArtifacts;
    private GameObject[] miniMapIndicators;
    /// <summary>
    /// Counts FindArtifact calls and is shown next to the number of mini-map indicators.
    /// </summary>
    private int artifactsFound;

    private AudioSource[] audioSource;
    private QuestionHandler qH;
    private InfoHandler iH;
    public Canvas iCanvas;
    public Canvas qCanvas;

    private Camera mainCamera;
    private ThirdPersonCamera tpCam;
    private RootObject preferences;
    private CameraFollow camFollow;
    /// <summary>
    /// Set once the all-found statement has been created, so FindArtifact creates it only once.
    /// </summary>
    private bool finishedFlag = false;

    public Toggle boldT;
    public Toggle italT;

    public Dropdown shaderDrop;

    public AudioSource nearBySound;

    public Text usernameDisplay;
    public Font arialBlack, helvetica, verdana;

    /// <summary>
    /// Awake runs before any Start in the scene, so the model and camera follower exist before
    /// other objects call in from their own Start.
    /// </summary>
    private void Awake()
    {
        model = GetComponent<SettingsModel>();
        camFollow = FindObjectOfType<CameraFollow>();
    }

    private void Start()
    {
        // These lookups need objects named "Data", "TotalText", "FoundText" and "Localization",
        // plus a "Player" tag, to be active when the scene starts.
        data = GameObject.Find("Data").GetComponent<Data>();
        player = GameObject.FindWithTag("Player");
        playerController = player.GetComponent<PlayerController>();
        tpCam = FindObjectOfType<ThirdPersonCamera>();
        miniMapIndicators = GameObject.FindGameObjectsWithTag("MiniMapIP");
        totalArtifacts = GameObject.Find("TotalText").GetComponent<Text>();
        foundArtifacts = GameObject.Find("FoundText").GetComponent<Text>();
        qH = FindObjectOfType<QuestionHandler>();
        iH = FindObjectOfType<InfoHandler>();
        audioSource = FindObjectsOfType<AudioSource>();
        localize = GameObject.Find("Localization").GetComponent<MainLocalizations>();

        mainCamera = Camera.main;
        // Preferences are requested before the user is read. CreateModel runs here only when no
        // user is available, which sends it down the guest path.
        data.getGamePreferences();
        user = data.getUser();
        // Every object tagged "MiniMapIP" counts as one artifact in the total.
        totalArtifacts.text = " " + miniMapIndicators.Length;
        foundArtifacts.text = "0";
        artifactsFound = 0;
        if(user == null)
        {
            CreateModel();
        }
    }

    /// <summary>
    /// Set from outside; CreateModel reads it to choose between defaults and stored preferences.
    /// </summary>
    public RootObject Preferences
    {
        get {return preferences; }
        set { preferences = value; }
    }

    private void Update()
    {
        ScanNearby();
    }

    /// <summary>
    /// Looks within 2 units of the player for colliders tagged "Interest" whose model state is
    /// still 0, sets them to 1, turns their theme's markers to the state-1 colour and plays the
    /// nearby sound. Objects missing from the model's list report -1 and are skipped. A point
    /// already at 1 or above is not handled again, so the sound plays once per point.
    /// </summary>
    public void ScanNearby()
    {
        Collider[] col = Physics.OverlapSphere(player.transform.position, 2.0f);
        for (int i = 0; i < col.Length; i++)
        {
            if (col[i].tag == "Interest" && getInterestPointState(col[i].gameObject) == 0)
            {
                SetInterestPointState(col[i].gameObject, 1);
                // This is -1 when the point has no TrigerHandler, and then it matches only
                // indicators whose theme is -1.
                int theme = model.getInterestPointTheme(col[i].gameObject);
                UpdateMiniMap(theme, 1);
                nearBySound.Play();
            }
        }
    }

    public void FindArtifact()
    {
        // Pre-increment, so the first call shows "1".
        foundArtifacts.text = (++artifactsFound).ToString();
        // True first on the 17th call. finishedFlag stops later calls from creating the statement
        // again.
        if(artifactsFound > 16 && !finishedFlag)
        {
            JsonValue skill8 = data.getSpecificStatement(8);
            Debug.Log(skill8.Description);
            SimpleStatement allFoundStatement = new SimpleStatement(data.getUser(), skill8);
            allFoundStatement.CreateStatement();
            finishedFlag = true;
        }
    }

    /// <summary>
    /// Guest and fallback values. ApplyPlayerSettings runs as soon as the movement values are set,
    /// so the player and camera take them; the remaining fields only fill the model and are not
    /// pushed to audio, lights or camera here.
    /// </summary>
    public void CreateDefaultModel()
    {
        model.FontSize = 22;
        model.setFontStyle(FontStyle.Normal);
        model.setFontColor(Color.black);
        model.setFont(Resources.GetBuiltinResource<Font>("Arial.ttf"));
        model.WalkSpeed = 3f;
        model.RunSpeed = 5f;
        model.JumpHeight = 4000;
        model.MouseSensitivity = DEFAULT_MOUSE_SENSITIVITY;
        ApplyPlayerSettings();
        model.Volume = 1;
        model.Mute = false;
        model.Effect = true;
        model.Reverb = true;
        model.Stereo_pan = 0;
        model.Background = 1;
        model.Shadow = 1;
        model.Brightness = 1;
        model.Field_of_view = 60;
        model.Vibration = 1;
        model.Feedback = 1;
        model.Intervene = 1;
        model.Rewarding = 1;
    }

    public void ScrollLanguage()
    {
        // Toggles between 1 and 2. Any other value, e.g. 0, becomes 2; then the UI is
        // retranslated.
        if (model.Language == 2)
        {
            model.Language = 1;
        }
        else
        {
            model.Language = 2;
        }
        localize.Translate(model.Language);
    }

    public void CreateModel()
    {
        // A null user, or one whose first name is "Anonymous", is shown as "Guest" and gets
        // language 2, school type 1 and the default model. Stored preferences are not consulted on
        // this path.
        if (data.getUser() == null || data.getUser().first_name == "Anonymous")
        {
            usernameDisplay.text = "Guest";

            model.Language = DEFAULT_LANGUAGE;
            SetSchoolType(1);
            CreateDefaultModel();
            return;
        }
        user = data.getUser();
        SetUser(user);
        usernameDisplay.text = user.username;
        // Maps the user's language code: "en" gives 1, "el" gives 2, and anything else falls back
        // to 2.
        if (data.getUser().language.Equals("en"))
        {
            model.Language = 1;
        }
        else if (data.getUser().language.Equals("el"))
        {
            model.Language = 2;
        }
        else
        {
            model.Language = DEFAULT_LANGUAGE;
        }

        // School type 0 is treated as unset and replaced by 1.
        if (data.getUser().school_type == 0)
        {
            SetSchoolType(1);
        }
        else
        {
            SetSchoolType(data.getUser().school_type);
        }

        // Stored preferences are used only when they exist and game_preference is true; otherwise
        // defaults apply.
        if (preferences == null || !preferences.game_preference)
        {
            CreateDefaultModel();
        }
        else
        {
            // InitMovement only writes the model, so ApplyPlayerSettings must come after it to
            // hand those values to the player and camera. The text, sound and visual steps apply
            // to the scene themselves.
            InitMovement();
            InitText();
            InitSound();
            InitVisual();
            InitLearning();
            ApplyPlayerSettings();
        }
    }

    /// <summary>
    /// Copies the model's movement values into PlayerController and the camera's input sensitivity.
    /// It needs playerController, which Start fills, and camFollow, which Awake fills.
    /// </summary>
    public void ApplyPlayerSettings()
    {
        playerController.walkSpeed = model.WalkSpeed;
        playerController.runSpeed = model.RunSpeed;
        playerController.jumpHeight = model.JumpHeight;
        camFollow.inputSensitivity = model.MouseSensitivity;
    }

    public void freezeCam()
    {
        // Zero sensitivity stops mouse input from turning the camera. A later
        // changeMouseSensitivity or ApplyPlayerSettings call also restores it.
        camFollow.inputSensitivity = 0;
    }

    public void unfreezeCam()
    {
        camFollow.inputSensitivity = model.MouseSensitivity;
    }

    /// <summary>
    /// Maps the size label to a size: "small" gives 16, "medium" 20, "large" 28, and anything else
    /// 22. setFontSize also moves the font slider. Colour, family and style follow.
    /// </summary>
    private void InitText()
    {
        if (preferences.text.font_size.Equals("small"))
        {
            model.setFontSize(16);
        }
        else if (preferences.text.font_size.Equals("medium"))
        {
            model.setFontSize(20);
        }
        else if (preferences.text.font_size.Equals("large"))
        {
            model.setFontSize(28);
        }
        else
        {
            model.setFontSize(22);
        }

        changeFontColor(SplitRGB());

        // Family names must match exactly. Unknown names fall back to the built-in Arial; the
        // other three fonts come from the inspector fields.
        if (preferences.text.font_family.Equals("Arial"))
        {
            model.setFont(Resources.GetBuiltinResource<Font>("Arial.ttf"));
        }
        else if (preferences.text.font_family.Equals("Arial Black"))
        {
            model.setFont(arialBlack);
        }
        else if (preferences.text.font_family.Equals("Helvetica"))
        {
            model.setFont(helvetica);
        }
        else if (preferences.text.font_family.Equals("Verdana"))
        {
            model.setFont(verdana);
        }
        else
        {
            model.setFont(Resources.GetBuiltinResource<Font>("Arial.ttf"));
        }

        // Only Text components active in the loaded scene at this moment get the font, because
        // FindObjectsOfType skips inactive objects.
        foreach (Text text in FindObjectsOfType<Text>())
        {
            text.font = model.getFont();
        }
        
        // A null style leaves the model's current style unchanged.
        if(preferences.text.font_style != null)
        {
            setFontStyle(preferences.text.font_style);
        }
    }

    /// <summary>
    /// Reads a string such as "rgb(255,0,0)" into its three numbers, e.g. "(255,0,0)" gives 255, 0,
    /// 0, scaled to the 0 to 1 channels of Color; "default" gives black.
    /// </summary>
    private Color SplitRGB()
    {
        if (preferences.text.font_color.Equals("default"))
        {
            return Color.black;
        }
        string[] temp = preferences.text.font_color.Split('(')[1].Split(')')[0].Split(',');
        // A three-channel Color has alpha 1. For example, "rgb(255,128,0)" gives roughly (1,
        // 0.502, 0).
        return new Color(int.Parse(temp[0]) / 255f, int.Parse(temp[1]) / 255f, int.Parse(temp[2]) / 255f);
    }

    /// <summary>
    /// When muted, the listener and the model volume go to 0 and the per-source settings are
    /// skipped. Otherwise the listener uses the stored volume, and each source gets the stereo pan
    /// and, when effects or reverb are off, the matching bypass flag.
    /// </summary>
    private void InitSound()
    {
        model.Volume = preferences.sound.volume;
        model.Mute = preferences.sound.mute;
        model.Effect = preferences.sound.effect;
        model.Reverb = preferences.sound.reverb;
        model.Stereo_pan = preferences.sound.stereo_pan;
        
        if (model.Mute)
        {
            AudioListener.volume = 0f;
            model.Volume = 0f;
        }
        else
        {
            AudioListener.volume = model.Volume;

            // audioSource holds the sources found in Start, so sources created later are not
            // touched.
            for(int i = 0; i < audioSource.Length; i++)
            {
                audioSource[i].panStereo = model.Stereo_pan;
                if (!model.Effect)
                {
                    audioSource[i].bypassEffects = true;
                }
                if (!model.Reverb)
                {
                    audioSource[i].bypassReverbZones = true;
                }
            }

            // With effects off, the player's own source and every source under the "Sounds" object
            // are also silenced.
            if (!model.Effect)
            {
                player.GetComponent<AudioSource>().volume = 0f;
                AudioSource[] totalSource = GameObject.Find("Sounds").GetComponentsInChildren<AudioSource>();
                foreach (AudioSource val in totalSource)
                {
                    val.volume = 0f;
                }
            }
        }
    }

    private void InitVisual()
    {
        // Background is always forced to 1, whatever the preferences say.
        model.Background = 1;
        model.Shadow = preferences.visual.shadow;
        model.Brightness = preferences.visual.brightness;
        
        // A field of view of 0 counts as unset and becomes 60.
        if (preferences.visual.field_of_view == 0)
        {
            model.Field_of_view = 60;
        }
        else
        {
            model.Field_of_view = preferences.visual.field_of_view;
        }
        
        mainCamera.fieldOfView = model.Field_of_view;
        // Only a shadow value of exactly 1 turns shadows on; any other value turns them off.
        if (model.Shadow == 1) ChangeShadowState(true);
        else ChangeShadowState(false);
        ChangeBrightness(model.Brightness);
    }

    private void InitMovement()
    {
        // Speed presets: "slow" gives walk 1 and jump 4000, "medium" 2 and 4500, "fast" 3 and
        // 5000, and anything else 2 and 4000.
        if (preferences.movement.forward_speed == "slow")
        {
            model.WalkSpeed = 1;
            model.JumpHeight = 4000;
        }
        else if (preferences.movement.forward_speed == "medium")
        {
            model.WalkSpeed = 2;
            model.JumpHeight = 4500;
        }
        else if (preferences.movement.forward_speed == "fast")
        {
            model.WalkSpeed = 3;
            model.JumpHeight = 5000;
        }
        else
        {
            model.WalkSpeed = 2;
            model.JumpHeight = 4000;
        }

        // Run on doubles the walk speed and run off makes it equal. For example, "fast" with run
        // gives walk 3 and run 6. GetRunState relies on this difference.
        if (preferences.movement.run)
        {
            model.RunSpeed = 2f * model.WalkSpeed;
        }
        else
        {
            model.RunSpeed = model.WalkSpeed;
        }

        // Sensitivity presets: 150, 300 and 450, with 300 for unknown labels.
        if(preferences.movement.mouse_sensitivity == "slow")
        {
            model.MouseSensitivity = 150f;
        }
        else if(preferences.movement.mouse_sensitivity == "medium")
        {
            model.MouseSensitivity = 300f;
        }
        else if (preferences.movement.mouse_sensitivity == "fast")
        {
            model.MouseSensitivity = 450f;
        }
        else
        {
            model.MouseSensitivity = DEFAULT_MOUSE_SENSITIVITY;
        }
    }

    private void InitLearning()
    {
        // GameObject.Find only returns active objects, so this hides "Rewarding" only while it is
        // active.
        if(preferences.learning.rewarding == 0)
        {
            GameObject.Find("Rewarding").SetActive(false);
        }
    }

    public float GetMovementSpeed()
    {
        return model.WalkSpeed;
    }

    public void ChangeMovementSpeed(float val)
    {
        // Compares against the old walk speed before it is overwritten, so the current run on or
        // off choice is kept.
        if(model.RunSpeed == model.WalkSpeed)
        {
            model.RunSpeed = val;
        }
        else
        {
            model.RunSpeed = val * 2;
        }
        model.WalkSpeed = val;
        // The cast truncates val before multiplying: 2.7 gives 3500 + 2 * 500 = 4500. Values 1, 2
        // and 3 give 4000, 4500 and 5000, the same as the InitMovement presets.
        model.JumpHeight = 3500 + (int)val * 500;
        localize.FixSettingsLabel();
        ApplyPlayerSettings();
    }

    public void RunOnOff(bool state)
    {
        if (state)
        {
            model.RunSpeed = model.WalkSpeed * 2f;
        }
        else
        {
            model.RunSpeed = model.WalkSpeed;
        }
        ApplyPlayerSettings();
    }

    public bool GetRunState()
    {
        // Run counts as on whenever the two speeds differ.
        if(model.WalkSpeed != model.RunSpeed)
        {
            return true;
        }
        return false;
    }

    public void ChangeBrightness(float nBri)
    {
        model.Brightness = nBri;
        // Lerp clamps nBri to 0–1. For example, 0.5 gives mid-grey ambient light, 0 gives black
        // and 1 gives white.
        RenderSettings.ambientLight = Color.Lerp(Color.black, Color.white, nBri);
    }

    public void ChangeFOV(float nFOV)
    {
        // The slider value is rounded, e.g. 59.6 gives 60.
        model.Field_of_view = Mathf.RoundToInt(nFOV);
        mainCamera.fieldOfView = model.Field_of_view;
    }

    /// <summary>
    /// This and the interest-point accessors below hand straight to the model. Index getters there
    /// report -1 or null past the end of the list.
    /// </summary>
    public int getInterestPointState(int i)
    {
        return model.getInterestPointState(i);
    }

    public void setInterestPointState(int i, int state)
    {
        model.setInterestPointState(i, state);
    }

    public void SetInterestPointState(GameObject go, int state)
    {
        model.setInterestPointState(go, state);
    }

    public GameObject getInterestPoint(int i)
    {
        return model.getInterestPoint(i);
    }

    public void setInterestPoint(int i, GameObject ip)
    {
        model.setInterestPoint(i, ip);
    }

    public GameObject[] getInterestPoints()
    {
        return model.getInterestPoints();
    }

    public void setInterestPoints(int i, GameObject[] ip)
    {
        model.setInterestPoints(i, ip);
    }

    public int[] getInterestPointsState()
    {
        return model.getInterestPointsState();
    }

    public int getInterestPointState(GameObject obj)
    {
        return model.getInterestPointState(obj);
    }

    /// <summary>
    /// Finds the position in the model's array by reference, or -1 when the object is not listed.
    /// </summary>
    private int getInterestPointNumber(GameObject obj)
    {
        GameObject[] ips = getInterestPoints();
        for (int i = 0; i < ips.Length; i++)
        {
            if (obj == ips[i])
            {
                return i;
            }
        }
        return -1;
    }

    public void changeMouseSensitivity(float ms)
    {
        // Applied at once through ApplyPlayerSettings, which also ends a freezeCam.
        model.MouseSensitivity = ms;
        ApplyPlayerSettings();
    }

    public float getMouseSensitivity()
    {
        return model.MouseSensitivity;
    }

    private void RefreshFont()
    {
        // Only handlers whose canvas is currently enabled are asked to redraw their text.
        if (iCanvas.enabled)
        {
            iH.RefreshFont();
        }
        if (qCanvas.enabled)
        {
            qH.RefreshFont();
        }
    }

    //changes the font size
    public void changeFontSize(int fontSize)
    {
        // Sets the model size, which also moves the slider, then redraws open panels and updates
        // the settings label.
        model.setFontSize(fontSize);
        RefreshFont();
        localize.FixSettingsLabel();
    }

    public void ChangeFontsize(float fs)
    {
        // The slider value is rounded, e.g. 20.6 gives 21.
        model.setFontSize(Mathf.RoundToInt(fs));
        RefreshFont();
        localize.FixSettingsLabel();
    }

    public int getFontSize()
    {
        return model.getFontSize();
    }

    public int GetFontColorNum()
    {
        // Reverses ChangeColor's numbering. Any other colour, such as one parsed from an rgb
        // preference, reports 0.
        Color fcol = model.getFontColor();
        if(fcol == Color.black)
        {
            return 0;
        }
        if(fcol == Color.red)
        {
            return 1;
        }
        if(fcol == Color.yellow)
        {
            return 2;
        }
        if(fcol == Color.green)
        {
            return 3;
        }
        if(fcol == Color.blue)
        {
            return 4;
        }
        if(fcol == Color.white)
        {
            return 5;
        }
        return 0;
    }

    public void ChangeColor(int col)
    {
        // Numbers 0–5 select black, red, yellow, green, blue or white; any other number gives
        // black.
        switch (col)
        {
            case 0:
                changeFontColor(Color.black);
                break;
            case 1:
                changeFontColor(Color.red);
                break;
            case 2:
                changeFontColor(Color.yellow);
                break;
            case 3:
                changeFontColor(Color.green);
                break;
            case 4:
                changeFontColor(Color.blue);
                break;
            case 5:
                changeFontColor(Color.white);
                break;
            default:
                changeFontColor(Color.black);
                break;
        }
        RefreshFont();
    }

    //changes the font color
    public void changeFontColor(Color fontColor)  {
        model.setFontColor(fontColor);
        RefreshFont();
    }

    public Color getFontColor() {
        return model.getFontColor();
    }

    //changes the font
    public void changeFont(Font font)
    {
        model.setFont(font);
        RefreshFont();
    }

    public Font getFont()
    {
        return model.getFont();
    }
    
    public int FindInterestPoint()
    {
        // Takes the first collider tagged "Interest" within 1 unit and returns its index. It
        // returns -1 if that object is not in the model's list, and 0 when nothing tagged is in
        // range.
        Collider[] col = Physics.OverlapSphere(player.transform.position, 1f);
        for (int i = 0; i < col.Length; i++)
        {
            if (col[i].tag == "Interest")
            {
                return getInterestPointNumber(col[i].gameObject);
            }
        }
        return 0;
    }

    public FontStyle getFontStyle()
    {
        return model.getFontStyle();
    }

    public void ChangeBold()
    {
        // Toggles bold while keeping italic: Normal and Bold swap, as do Italic and BoldAndItalic.
        if(model.getFontStyle() == FontStyle.Bold)
        {
            setFontStyle(FontStyle.Normal);
        }
        else if(model.getFontStyle() == FontStyle.Normal)
        {
            setFontStyle(FontStyle.Bold);
        }
        else if(model.getFontStyle() == FontStyle.Italic)
        {
            setFontStyle(FontStyle.BoldAndItalic);
        }
        else
        {
            setFontStyle(FontStyle.Italic);
        }
    }

    public void ChangeItalics()
    {
        // Toggles italic while keeping bold: Normal and Italic swap, as do Bold and BoldAndItalic.
        if (model.getFontStyle() == FontStyle.Bold)
        {
            setFontStyle(FontStyle.BoldAndItalic);
        }
        else if (model.getFontStyle() == FontStyle.Normal)
        {
            setFontStyle(FontStyle.Italic);
        }
        else if (model.getFontStyle() == FontStyle.BoldAndItalic)
        {
            setFontStyle(FontStyle.Bold);
        }
        else
        {
            setFontStyle(FontStyle.Normal);
        }
    }

    public void UpdateStyle(bool ch)
    {
        // Derives the style from the current state of both toggles rather than from the argument.
        if(boldT.isOn && italT.isOn)
        {
            setFontStyle(FontStyle.BoldAndItalic);
        }
        else if(boldT.isOn)
        {
            setFontStyle(FontStyle.Bold);
        }
        else if (italT.isOn)
        {
            setFontStyle(FontStyle.Italic);
        }
        else
        {
            setFontStyle(FontStyle.Normal);
        }
        RefreshFont();
    }

    public void setFontStyle(string style)
    {
        // Matches are exact and case-sensitive; any other string, including "Normal", gives
        // Normal.
        if (style.Equals("Bold"))
        {
            model.SetFontStyle(FontStyle.Bold);
        }
        else if (style.Equals("Italic"))
        {
            model.SetFontStyle(FontStyle.Italic);
        }
        else if (style.Equals("BoldAndItalic"))
        {
            model.SetFontStyle(FontStyle.BoldAndItalic);
        }
        else
        {
            model.SetFontStyle(FontStyle.Normal);
        }
        RefreshFont();
    }

    public void setFontStyle(FontStyle style)
    {
        model.SetFontStyle(style);
        RefreshFont();
    }

    public int getInterestPointsNum()
    {
        return model.getInterestPointsNum();
    }

    public void ChangeShadowState(bool on)
    {
        // Affects every active Light in the scene and records the choice in the model as 1 or 0.
        Light[] lights = GameObject.FindObjectsOfType<Light>();
        if (on)
        {
            model.Shadow = 1;
            foreach (Light l in lights)
            {
                l.shadowStrength = 1;
            }
        }
        else
        {
            model.Shadow = 0;
            foreach (Light l in lights)
            {
                l.shadowStrength = 0;
            }
        }
    }

    public void UpdateMiniMap()
    {
        // Repaints each indicator from its theme's stored state. Indicators that share a theme are
        // painted alike.
        for (int i = 0; i < miniMapIndicators.Length; i++)
        {
            int theme = miniMapIndicators[i].GetComponent<IpId>().theme;
            UpdateMiniMap(theme, model.GetThemeState(theme));
        }
    }

    public void SetThemeState(int theme, int state)
    {
        model.SetThemeState(theme, state);
    }

    /// <summary>
    /// Recolours every indicator of the given theme. Renderer.material gives each renderer its own
    /// material instance, so other objects using the same material keep their colour. States
    /// outside 0–3 leave the colour unchanged.
    /// </summary>
    public void UpdateMiniMap(int theme, int state)
    {
        for(int i = 0; i < miniMapIndicators.Length; i++)
        {
            if(theme == miniMapIndicators[i].GetComponent<IpId>().theme)
            {
                Renderer mColor = miniMapIndicators[i].GetComponent<Renderer>();
                if(state == 0)
                {
                    mColor.material.SetColor("_Color", new Color(143 / 255f, 108 / 255f, 24 / 255f));
                }
                else if(state == 1)
                {
                    mColor.material.SetColor("_Color", new Color(0, 0, 255, 255));
                }
                else if(state == 2)
                {
                    mColor.material.SetColor("_Color", new Color(255, 0, 0, 255));
                }
                else if(state == 3)
                {
                    mColor.material.SetColor("_Color", new Color(0, 255, 0, 255));
                }
            }
        }
    }

    public int GetSchoolType()
    {
        return model.SchoolType;
    }

    public void SetSchoolType(int st)
    {
        model.SchoolType = st;
    }

    public void ChangeLanButton(int lan)
    {
        // Unlike SetLanguage, this also retranslates the UI at once.
        model.Language = lan;
        localize.Translate(lan);
    }

    public int GetLanguage()
    {
        return model.Language;
    }

    public void SetLanguage(int l)
    {
        model.Language = l; 
    }

    public void SetUser(User user)
    {
        model.setUser(user);
    }

    public User GetUser()
    {
        return model.getUser();
    }

    public string GetGameToken()
    {
        return model.getGameToken();
    }

    public float GetBrightness()
    {
        return model.Brightness;
    }

    public float GetFOV()
    {
        return model.Field_of_view;
    }

    public bool GetShadowsState()
    {
        // Reports shadows as on only when the stored value is exactly 1.
        if(model.Shadow == 1)
        {
            return true;
        }
        return false;
    }
}
