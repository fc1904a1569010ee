// Small replacement for the TriLib model loader's base types (a paid Unity asset, not to be had),
// holding only what the game's mappers use. The real mappers derive from UnityEngine.ScriptableObject;
// these are plain classes and do not depend on the Unity stand-in.

namespace TriLibCore.Interfaces
{
    /// <summary>A texture a model refers to; the mappers need only its file name.</summary>
    public interface ITexture
    {
        /// <summary>The file name as written in the model, possibly with directories.</summary>
        string Filename { get; }
    }
}
