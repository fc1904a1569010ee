// Small replacement for the TriLib model loader's base types (a paid Unity asset, not to be had),
// holding only what the game's mappers use. The real mappers derive from UnityEngine.ScriptableObject;
// these are plain classes and do not depend on the Unity stand-in.

using System.IO;

namespace TriLibCore
{
    /// <summary>Finds the data of a file a model refers to (materials, buffers) by its name.</summary>
    public abstract class ExternalDataMapper
    {
        /// <summary>Returns the file's data, or null if it can't be found; finalPath tells where it was found.</summary>
        public abstract Stream Map(AssetLoaderContext assetLoaderContext, string originalFilename, out string finalPath);
    }
}
