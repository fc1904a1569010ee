// Stand-in for Unity's UnityEngine built-in components and assets: camera, light, audio, renderer, animator, fonts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Camera : Behaviour
{
    public float fieldOfView { get; set; } = 60f;

    public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
}

public class Light : Behaviour
{
    public float shadowStrength { get; set; } = 1f;
    public float intensity { get; set; } = 1f;
}

public class AudioSource : Behaviour
{
    public int playCount;
    public float volume { get; set; } = 1f;
    public float panStereo { get; set; }
    public bool bypassEffects { get; set; }
    public bool bypassReverbZones { get; set; }
    public bool isPlaying { get; private set; }

    /// <summary>
    /// Plays no sound; isPlaying stays true after the first call, unlike Unity, where it turns
    /// false when the clip ends.
    /// </summary>
    public void Play()
    {
        isPlaying = true;
        playCount++;
    }
}

public class AudioListener : Behaviour
{
    public static float volume { get; set; } = 1f;
}

public static class RenderSettings
{
    internal static readonly Color defaultAmbient = new(0.212f, 0.227f, 0.259f);
    public static Color ambientLight { get; set; } = defaultAmbient;
}

public class Material : Object
{
    readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { ["_Color"] = Color.white };
    internal Material() { }
    public Color color { get => colors["_Color"]; set => colors["_Color"] = value; }
    public void SetColor(string name, Color value) => colors[name] = value;
    public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default;
    public override string ToString() => "Material " + color;
}

public class Renderer : Component
{
    Material mat;
    public bool enabled { get; set; } = true;
    /// <summary>
    /// The first read makes a new white material, not a copy of the renderer's shared material as
    /// in Unity.
    /// </summary>
    public Material material { get => mat ??= new Material(); set => mat = value; }
}

public class MeshRenderer : Renderer { }

public enum AnimatorControllerParameterType { Bool, Trigger }

public class AnimatorControllerParameter
{
    public string name { get; internal set; }
    public AnimatorControllerParameterType type { get; internal set; }
    public override string ToString() => name;
}

// Parameters exist once set; each keeps the type it was first set with.
public class Animator : Behaviour
{
    readonly Dictionary<string, bool> values = new();
    readonly List<AnimatorControllerParameter> ps = new();

    public AnimatorControllerParameter[] parameters => ps.ToArray();
    public bool GetBool(string name) => values.TryGetValue(name, out var v) && v;
    public void SetBool(string name, bool value) => Set(name, value, AnimatorControllerParameterType.Bool);
    public void SetTrigger(string name) => Set(name, true, AnimatorControllerParameterType.Trigger);
    public void ResetTrigger(string name) => Set(name, false, AnimatorControllerParameterType.Trigger);

    /// <summary>
    /// Unity instead warns and changes nothing when the controller does not define the name.
    /// </summary>
    void Set(string name, bool value, AnimatorControllerParameterType type)
    {
        if (!values.ContainsKey(name)) ps.Add(new AnimatorControllerParameter { name = name, type = type });
        values[name] = value;
    }
}

public class Canvas : Behaviour { }

public class Font : Object
{
    public Font(string name) => this.name = name;
}

public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

public class Sprite : Object { }

public class Shader : Object { }

public class GUIStyle { }

public static class Resources
{
    public static Object GetBuiltinResource(Type type, string path)
    {
        if (type == typeof(Font)) return new Font(path);
        var o = (Object)Activator.CreateInstance(type, true);
        o.name = path;
        return o;
    }

    public static T GetBuiltinResource<T>(string path) where T : Object => (T)GetBuiltinResource(typeof(T), path);
}
