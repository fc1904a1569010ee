/*
 * Resolves a texture to a readable stream by searching the ItemWithStream entries stored as the
 * loader context's custom data, comparing short file names case-insensitively.
 */
using System.Collections.Generic;
using SFB;
using TriLibCore.Interfaces;
using TriLibCore.Utils;

namespace TriLibCore.Mappers
{
    /// <summary>
    /// Implements a file picker texture mapper.
    /// </summary>
    public class FilePickerTextureMapper : TextureMapper
    {
        /// <summary>
        /// Maps a Texture to a TextureLoadingContext.
        /// </summary>
        /// <param name="assetLoaderContext">The asset loader context.</param>
        /// <param name="texture">The texture.</param>
        /// <returns>The TextureLoadingContext or null if it was not possible to find it.</returns>
        public override TextureLoadingContext Map(AssetLoaderContext assetLoaderContext, ITexture texture)
        {
            // A texture with no file name cannot be matched, so it maps to null without throwing.
            if (string.IsNullOrEmpty(texture.Filename))
            {
                return null;
            }
            var itemsWithStreams = assetLoaderContext.CustomData as IEnumerable<ItemWithStream>;
            // Custom data that is missing or of any other type is treated as a setup error and
            // throws, rather than returning null.
            if (itemsWithStreams != null)
            {
                // Both names pass through GetShortFilename and ToLowerInvariant, so Wood.PNG
                // matches wood.png.
                var lowerCaseOriginalFilename = texture.Filename.GetShortFilename().ToLowerInvariant();
                foreach (var itemWithStream in itemsWithStreams)
                {
                    // Items without data are skipped, and the first matching item wins, so later
                    // duplicates are ignored.
                    if (itemWithStream.HasData)
                    {
                        var lowerCaseEntryFilename = itemWithStream.Name.GetShortFilename().ToLowerInvariant();
                        if (lowerCaseOriginalFilename == lowerCaseEntryFilename)
                        {
                            return new TextureLoadingContext
                            {
                                Context = assetLoaderContext,
                                Stream = itemWithStream.OpenStream(),
                                Texture = texture
                            };
                        }
                    }
                }
            }
            else
            {
                throw new System.Exception("Missing custom context data.");
            }
            return null;
        }
    }
}
