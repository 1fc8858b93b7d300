using System;
using System.IO;

namespace BelraVex.ObmeRix
{
	public static class PathUtils
	{
		/// <summary>
		/// False when the path holds a character that the platform rejects in a path.
		/// </summary>
		public static bool IsPathValid(string path)
		{
			return path.IndexOfAny(Path.GetInvalidPathChars()) < 0;
		}

		/// <summary>
		/// Takes out the source tree root marker, which is made of characters invalid in a path.
		/// </summary>
		public static string GetPathWithoutReplacedInvalidCharacters(string path)
		{
			return path.Replace(ApplicationSettings.SourceTreeRootMarker, String.Empty);
		}
	}
}
