using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using TriLibCore.Utils;

namespace TriLibCore.Mappers
{
    /// <summary>
    /// Implements a zip file external data mapper.
    /// </summary>
    public class ZipFileExternalDataMapper : ExternalDataMapper
    {
        /// <summary>
        /// Maps an external file path to a given Stream.
        /// </summary>
        /// <param name="assetLoaderContext">The asset loader context.</param>
        /// <param name="originalFilename">The original file path.</param>
        /// <param name="finalPath">The final file path.</param>
        /// <returns>Null if it was not possible to locate a valid Stream for the given file path.</returns>
        public override Stream Map(AssetLoaderContext assetLoaderContext, string originalFilename, out string finalPath)
        {
            // CustomData must carry the open archive. Without it no entry can be looked up, so the
            // load fails here.
            var zipLoadCustomContextData = assetLoaderContext.CustomData as ZipLoadCustomContextData;
            if (zipLoadCustomContextData == null)
            {
                throw new System.Exception("Missing custom context data.");
            }

            var zipFile = zipLoadCustomContextData.ZipFile;
            if (zipFile == null)
            {
                throw new System.Exception("Zip file instance is null.");
            }

            // Names are matched by short file name, ignoring case, so Wood.PNG finds wood.png. If
            // names repeat, the first entry in archive order wins.
            var lowerCaseOriginalFilename = originalFilename.GetShortFilename().ToLowerInvariant();
            foreach (ZipEntry zipEntry in zipFile)
            {
                // Directory entries are skipped.
                if (zipEntry.IsFile)
                {
                    var lowerCaseEntryFilename = zipEntry.Name.GetShortFilename().ToLowerInvariant();
                    if (lowerCaseOriginalFilename == lowerCaseEntryFilename)
                    {
                        // An entry has no path of its own, so the archive name is reported as the
                        // final path.
                        finalPath = zipFile.Name;
                        string fileExtension;
                        return AssetLoaderZip.ZipFileEntryToStream(out fileExtension, zipEntry, zipFile);
                    }
                }
            }
            // Null tells the loader the file is not in the archive.
            finalPath = null;
            return null;
        }
    }
}
