/*
 * Small file-browser types: a named list of file extensions, and an item that carries a file path,
 * an already-open stream, or both.
 */
using System.IO;

namespace SFB
{
	public struct ExtensionFilter
	{
		public string Name;
		public string[] Extensions;

		public ExtensionFilter( string filterName, params string[] filterExtensions )
		{
			Name = filterName;
			Extensions = filterExtensions;
		}
	}

	public class ItemWithStream
	{
		public string Name
		{
			get; set;
		}

		public Stream Stream
		{
			private get; set;
		}

		public bool HasData
		{
			get { return Name != null || Stream != null; }
		}

		// If Stream is null, opens the file in Name for reading
		public Stream OpenStream()
		{
			// A supplied Stream takes precedence over Name. When neither is set, null is returned.
			return ( Stream != null || Name == null ) ? Stream : File.OpenRead( Name );
		}
	}
}
