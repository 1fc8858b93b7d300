namespace BelraVex.ObmeRix.CommonTypes
{
	/// <summary>
	/// Key of a warning in the analysis log tables.
	/// </summary>
	public static class DataTableUtils
	{
		/// <summary>
		/// Holds the fields that UniqueErrorInfoForVisualStudioPluginSuppressFilesCacheComparer
		/// hashes besides the three code hashes, so equal keys give equal hashes.
		/// </summary>
		public static object[] GetPrimaryKey(ErrorInfo ei)
		{
			return new object[] { ei.Level, ei.AnalyzerType, ei.CweId, ei.LineNumber, ei.ErrorCode, ei.SastId, ei.Message, ei.FileName };
		}
	}
}
