/*
 * Holds every setting value and each interest point's progress in plain fields, which
 * SettingsController reads and writes. Among its setters, only setFontSize touches the scene, by
 * moving the font slider. The object survives scene loads. Start builds the interest-point list
 * from objects tagged "Interest", together with a parallel state array and 25 theme states, all
 * starting at 0. Points are looked up either by index or by object reference, with -1 or null
 * reported when nothing matches.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsModel : MonoBehaviour
{
    private GameObject[] interestPoints;
    /// <summary>
    /// Same length and order as interestPoints; entry i is the state of point i.
    /// </summary>
    private int[] interestPointsState;
    /// <summary>
    /// Indexed by theme number, 0 to 24.
    /// </summary>
    private int[] themeState;
    private int schoolType;
    private int language;
    private Slider fontSlider;
    private User user;
    private string game_token;

    //toolbar stuff
    private int fontSize;
    private Color fontColor;
    private Font fontFont;
    private FontStyle fontStyle;

    //sound
    private float volume;
    private bool mute;
    private bool effect;
    private bool reverb;
    private float stereo_pan;

    //display
    private int background;
    private int shadow;
    private float brightness;
    private int field_of_view;

    //movement
    private float walkSpeed;
    private float runSpeed;
    private int jumpHeight;
    private float mouseSensitivity;
    private bool useFov;
    private bool useHeadBob;

    //learning
    private int vibration;
    private int feedback;
    private int intervene;
    private int rewarding;

    private void Awake()
    {
        // Keeps this object, and the settings it holds, when a new scene is loaded. Unity honours
        // this only for root objects.
        DontDestroyOnLoad(gameObject);

        game_token = "YOUR_GAME_TOKEN";
    }

    private void Start()
    {
        interestPoints = GameObject.FindGameObjectsWithTag("Interest");
        fontSlider = GameObject.Find("FontMenu").GetComponentInChildren<Slider>();
        // The state array is sized from the point list, so index i refers to the same point in
        // both.
        interestPointsState = new int[interestPoints.Length];
        for (int i = 0; i < interestPointsState.Length; i++) interestPointsState[i] = 0;

        // Fixed at 25 themes; SetThemeState guards the upper bound.
        themeState = new int[25];
        for (int i = 0; i < 25; i++) themeState[i] = 0;
    }

    public int GetThemeState(int i)
    {
        // No bounds check here, so callers must pass 0–24.
        return themeState[i];
    }

    public void SetThemeState(int i, int state)
    {
        // Writes for themes above 24 are ignored.
        if (i > 24) return;
        themeState[i] = state;
    }

    public void setUser(User user) { this.user = user; }

    public User getUser() { return user;  }

    /// <summary>
    /// Both setFontStyle and SetFontStyle write the same field.
    /// </summary>
    public void setFontStyle(FontStyle fontStyle) { this.fontStyle = fontStyle; }

    public void SetFontStyle(FontStyle fontStyle) { this.fontStyle = fontStyle; }

    public FontStyle getFontStyle() { return fontStyle; }

    public string getGameToken() { return game_token; }

    public int getInterestPointState(int i)
    {
        // Returns -1 for an index past the end.
        if (i < interestPointsState.Length) return interestPointsState[i];
        return -1;
    }

    public int getInterestPointState(GameObject obj)
    {
        // Searches by reference and returns -1 when the object is not listed.
        for (int i = 0; i < interestPoints.Length; i++)
        {
            if (interestPoints[i] == obj) return interestPointsState[i];
        }
        return -1;
    }

    public void setInterestPointState(int i, int state) { if (i < interestPointsState.Length) interestPointsState[i] = state; }

    public void setInterestPointState(GameObject obj, int state)
    {
        // Updates every matching entry; an unknown object changes nothing.
        for (int i = 0; i < interestPoints.Length; i++)
        {
            if (interestPoints[i] == obj) interestPointsState[i] = state;
        }
    }

    public GameObject getInterestPoint(int i)
    {
        // Bounds are checked against the state array, which after Start has the same length as the
        // point list.
        if (i < interestPointsState.Length) return interestPoints[i];
        return null;
    }

    public void setInterestPoint(int i, GameObject ip)
    {
        if (i < interestPointsState.Length) interestPoints[i] = ip;
    }

    public int getInterestPointsNum()
    {
        return interestPoints.Length;
    }

    /// <summary>
    /// Reads the theme from the point's TrigerHandler, or returns -1 when it has none.
    /// </summary>
    public int getInterestPointTheme(int num)
    {
        if (getInterestPoint(num).GetComponent<TrigerHandler>())
            return getInterestPoint(num).GetComponent<TrigerHandler>().colTheme;
        return -1;
    }

    public int getInterestPointTheme(GameObject ip)
    {
        if(ip.GetComponent<TrigerHandler>())
            return ip.GetComponent<TrigerHandler>().colTheme;
        return -1;
    }

    public GameObject[] getInterestPoints()
    {
        // Returns the array itself, so changes a caller makes to it reach the model.
        return interestPoints;
    }

    public void setInterestPoints(int i, GameObject[] ip)
    {
        interestPoints = ip;
    }

    public int[] getInterestPointsState()
    {
        return interestPointsState;
    }

    #region Controls

    public float MouseSensitivity { get { return mouseSensitivity; } set { mouseSensitivity = value; } }
    public float WalkSpeed { get { return walkSpeed; } set { walkSpeed = value; } }
    public float RunSpeed { get { return runSpeed; } set { runSpeed = value; } }
    public int JumpHeight { get { return jumpHeight; } set { jumpHeight = value; } }
    public bool UseFov { get { return useFov; } set { useFov = value; } }
    public bool UseHeadBob { get { return useHeadBob; } set { useHeadBob = value; } }

    #endregion Controls

    #region Sound

    public float Volume { get { return volume; } set { volume = value; } }
    public bool Mute { get { return mute; } set { mute = value; } }
    public bool Effect { get { return effect; } set { effect = value; } }
    public bool Reverb { get { return reverb; } set { reverb = value; } }
    public float Stereo_pan { get { return stereo_pan; } set { stereo_pan = value; } }

    #endregion Sound

    #region Display

    public int Background { get { return background; } set { background = value; } }
    public float Brightness { get { return brightness; } set { brightness = value; } }
    public int Shadow { get { return shadow; } set { shadow = value; } }
    public int Field_of_view { get { return field_of_view; } set { field_of_view = value; } }

    #endregion Display

    public int Vibration { get { return vibration; } set { vibration = value; } }
    public int Feedback { get { return feedback; } set { feedback = value; } }
    public int Intervene { get { return intervene; } set { intervene = value; } }
    public int Rewarding { get { return rewarding; } set { rewarding = value; } }
    public int SchoolType { get { return schoolType; } set { schoolType = value; } }
    public int FontSize { get { return fontSize; } set { fontSize = value; } }
    public int Language { get { return language; } set { language = value; } }

    /// <summary>
    /// Fixes the slider range at 16–32. Slider clamps its value, so a size of 40 is stored as 40
    /// while the slider shows 32.
    /// </summary>
    public void setFontSize(int fontSize)
    {
        FontSize = fontSize;
        fontSlider.minValue = 16;
        fontSlider.maxValue = 32;
        fontSlider.value = fontSize;
    }

    public int getFontSize() { return FontSize; }

    public void setFontColor(Color fontColor) { this.fontColor = fontColor; }

    public Color getFontColor() { return fontColor; }

    public void setFont(Font font) { fontFont = font; }

    public Font getFont() { return fontFont; }

}
