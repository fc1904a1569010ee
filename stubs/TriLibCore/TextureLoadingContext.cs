// Small replacement for the TriLib model loader's base types (a paid Unity asset, not to be had),
// holding only what the game's mappers use. The real mappers derive from UnityEngine.ScriptableObject;
// these are plain classes and do not depend on the Unity stand-in.

using System.IO;
using TriLibCore.Interfaces;

namespace TriLibCore
{
    /// <summary>A texture to load together with the stream its data comes from.</summary>
    public class TextureLoadingContext
    {
        public AssetLoaderContext Context;
        public Stream Stream;
        public ITexture Texture;
    }
}
