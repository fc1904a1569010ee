using System.Collections.Generic;
using System.IO;
using SFB;
using TriLibCore.Utils;

namespace TriLibCore.Mappers
{
    /// <summary>
    /// Implements a file picker external data mapper.
    /// </summary>
    public class FilePickerExternalDataMapper : ExternalDataMapper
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
            // A null or empty name returns null without reading CustomData.
            if (!string.IsNullOrEmpty(originalFilename))
            {
                var itemsWithStreams = assetLoaderContext.CustomData as IEnumerable<ItemWithStream>;
                // CustomData must be the picked items. Anything else throws, even if no item would
                // match.
                if (itemsWithStreams != null)
                {
                    // Names are matched by short file name, ignoring case. The first matching item
                    // with data wins.
                    var lowerCaseOriginalFilename = originalFilename.GetShortFilename().ToLowerInvariant();
                    foreach (var itemWithStream in itemsWithStreams)
                    {
                        // Items without data are skipped, so a later item with the same name can
                        // still match.
                        if (itemWithStream.HasData)
                        {
                            var lowerCaseEntryFilename = itemWithStream.Name.GetShortFilename().ToLowerInvariant();
                            if (lowerCaseOriginalFilename == lowerCaseEntryFilename)
                            {
                                // The picked item's own name becomes the final path.
                                finalPath = itemWithStream.Name;
                                // A new stream is opened for each match.
                                return itemWithStream.OpenStream();
                            }
                        }
                    }
                }
                else
                {
                    throw new System.Exception("Missing custom context data.");
                }
            }
            finalPath = null;
            return null;
        }
    }
}
