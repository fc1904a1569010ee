// Small replacement for the TriLib model loader's base types (a paid Unity asset, not to be had),
// holding only what the game's mappers use. The real mappers derive from UnityEngine.ScriptableObject;
// these are plain classes and do not depend on the Unity stand-in.

using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using TriLibCore.Utils;

namespace TriLibCore
{
    /// <summary>Loading from zip archives; only the entry reading the mappers use.</summary>
    public static class AssetLoaderZip
    {
        /// <summary>
        /// Reads the whole entry into memory and returns it at position 0, so it outlives the archive's
        /// stream; fileExtension is the entry's extension in lower case without the dot ("" if none).
        /// </summary>
        public static Stream ZipFileEntryToStream(out string fileExtension, ZipEntry zipEntry, ZipFile zipFile)
        {
            var memoryStream = new MemoryStream();
            using (var entryStream = zipFile.GetInputStream(zipEntry))
            {
                entryStream.CopyTo(memoryStream);
            }
            memoryStream.Position = 0;
            fileExtension = Path.GetExtension(zipEntry.Name.GetShortFilename()).TrimStart('.').ToLowerInvariant();
            return memoryStream;
        }
    }
}
