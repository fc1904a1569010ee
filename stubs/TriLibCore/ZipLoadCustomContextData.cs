// Small replacement for the TriLib model loader's base types (a paid Unity asset, not to be had),
// holding only what the game's mappers use. The real mappers derive from UnityEngine.ScriptableObject;
// these are plain classes and do not depend on the Unity stand-in.

using ICSharpCode.SharpZipLib.Zip;

namespace TriLibCore
{
    /// <summary>Custom data of a load from a zip: the open archive the model's files are read from.</summary>
    public class ZipLoadCustomContextData
    {
        public ZipFile ZipFile;
    }
}
