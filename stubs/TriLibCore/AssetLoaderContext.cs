// Small replacement for the TriLib model loader's base types (a paid Unity asset, not to be had),
// holding only what the game's mappers use. The real mappers derive from UnityEngine.ScriptableObject;
// these are plain classes and do not depend on the Unity stand-in.

namespace TriLibCore
{
    /// <summary>The state of one model load, as the mappers see it.</summary>
    public class AssetLoaderContext
    {
        /// <summary>Whatever the caller passed for the mappers, such as the picked files or the open zip.</summary>
        public object CustomData;
    }
}
