using System;

/// <summary>
/// The learner's saved preferences from the preference server. Field names are the JSON keys.
/// The sections are nested so that Text does not hide UnityEngine.UI.Text.
/// </summary>
[Serializable]
public class RootObject
{
    public bool game_preference;
    public Text text;
    public Sound sound;
    public Visual visual;
    public Movement movement;
    public Learning learning;

    [Serializable]
    public class Text
    {
        public string font_size;
        public string font_color;
        public string font_family;
        public string font_style;
    }

    [Serializable]
    public class Sound
    {
        public float volume;
        public bool mute;
        public bool effect;
        public bool reverb;
        public float stereo_pan;
    }

    [Serializable]
    public class Visual
    {
        public int shadow;
        public float brightness;
        public int field_of_view;
    }

    [Serializable]
    public class Movement
    {
        public string forward_speed;
        public bool run;
        public string mouse_sensitivity;
    }

    [Serializable]
    public class Learning
    {
        public int rewarding;
    }
}
