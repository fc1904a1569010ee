// Small replacement for the TriLib model loader's base types (a paid Unity asset, not to be had),
// holding only what the game's mappers use. The real mappers derive from UnityEngine.ScriptableObject;
// these are plain classes and do not depend on the Unity stand-in.

namespace TriLibCore.Utils
{
    public static class FileUtils
    {
        /// <summary>
        /// The file name without its directories, cutting at the last '/' or '\' whichever the
        /// path uses (models made on Windows name their files with '\'). Null stays null.
        /// </summary>
        public static string GetShortFilename(this string filename)
        {
            if (filename == null)
            {
                return null;
            }
            return filename.Substring(filename.LastIndexOfAny(new[] { '/', '\\' }) + 1);
        }
    }
}
