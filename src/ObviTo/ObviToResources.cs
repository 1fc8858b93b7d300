using System.IO;

namespace ObviTo
{
	/// <summary>
	/// Files shipped inside the assembly as embedded resources.
	/// </summary>
	internal static class ObviToResources
	{
		/// <summary>
		/// The JSON array of {"code": N, "weight": W} that BestWarningsManager ranks by.
		/// </summary>
		internal static byte[] BestWarningsDiagnosticsWeightsFile
		{
			get
			{
				using (Stream stream = typeof(ObviToResources).Assembly.GetManifestResourceStream("ObviTo.Resources.BestWarningsDiagnosticsWeights.json"))
				using (var memoryStream = new MemoryStream())
				{
					stream.CopyTo(memoryStream);
					return memoryStream.ToArray();
				}
			}
		}
	}
}
