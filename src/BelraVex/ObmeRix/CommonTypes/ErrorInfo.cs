using System.Collections.Generic;
using ObviTo.AnalyzerReport.Enums;

namespace BelraVex.ObmeRix.CommonTypes
{
	/// <summary>
	/// One analyzer warning as the reports store it. Strings start empty and the collections
	/// start empty, so readers can fill them in place.
	/// </summary>
	public class ErrorInfo : IAnalysisConfigurationContainable
	{
		/// <summary>
		/// Joins the project names in GetProjectsString; project names cannot hold it.
		/// </summary>
		public const string ProjectsSeparator = "|";

		public AnalyzerType AnalyzerType { get; set; }
		public uint CodeCurrent { get; set; }
		public uint CodeNext { get; set; }
		public uint CodePrev { get; set; }
		public string ErrorCode { get; set; } = string.Empty;
		public bool FalseAlarmMark { get; set; }
		public string FileName { get; set; } = string.Empty;
		public bool IsRetired { get; set; }
		public uint Level { get; set; }
		public int LineNumber { get; set; }
		public string Message { get; set; } = string.Empty;
		public uint CweId { get; set; }
		public string SastId { get; set; } = string.Empty;
		public bool TrialMode { get; set; }
		public bool Favorite { get; set; }
		public SortedSet<string> ProjectNames { get; set; } = new SortedSet<string>();
		public SortedSet<string> AnalyzedSourceFiles { get; set; } = new SortedSet<string>();
		public SourceFilePositions Positions { get; set; } = new SourceFilePositions();

		/// <summary>
		/// Reached through the interface, as the JSON report does; null when the warning has none.
		/// </summary>
		AnalysisConfiguration IAnalysisConfigurationContainable.AnalysisConfiguration { get; set; }

		public string GetProjectsString()
		{
			return string.Join(ProjectsSeparator, ProjectNames);
		}

		/// <summary>
		/// 32-bit FNV-1a over the UTF-16 code units. Unlike string.GetHashCode it is the same in
		/// every process, so stored hashes stay comparable.
		/// </summary>
		public static uint GetHashCodeEVBENOR(string str)
		{
			uint hash = 2166136261;
			foreach (char c in str)
			{
				hash = unchecked((hash ^ c) * 16777619);
			}
			return hash;
		}
	}
}
