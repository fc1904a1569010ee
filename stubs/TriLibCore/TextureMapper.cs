// Small replacement for the TriLib model loader's base types (a paid Unity asset, not to be had),
// holding only what the game's mappers use. The real mappers derive from UnityEngine.ScriptableObject;
// these are plain classes and do not depend on the Unity stand-in.

using TriLibCore.Interfaces;

namespace TriLibCore
{
    /// <summary>Finds the data of a texture a model refers to.</summary>
    public abstract class TextureMapper
    {
        /// <summary>Returns the texture's loading context, or null if its data can't be found.</summary>
        public abstract TextureLoadingContext Map(AssetLoaderContext assetLoaderContext, ITexture texture);
    }
}
