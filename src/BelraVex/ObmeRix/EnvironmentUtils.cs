using System;

namespace BelraVex.ObmeRix
{
	public static class EnvironmentUtils
	{
		/// <summary>
		/// Paths ignore case where the file system does (Windows) and compare ordinally elsewhere.
		/// </summary>
		public static readonly StringComparison OSDependentPathComparisonOption =
			OperatingSystem.IsWindows() ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

		public static Version GetShortCurrentVersion()
		{
			return new Version(VersionInfo.ShortCurrent);
		}
	}
}
