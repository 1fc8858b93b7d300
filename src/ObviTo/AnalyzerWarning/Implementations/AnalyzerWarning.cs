/*
 * Presents one parsed ErrorInfoAdapter as a public IAnalyzerWarning. Most properties read straight
 * through to the wrapped ErrorInfo on every access, so they reflect its current state, while
 * DefaultOrder comes from the adapter itself. The mapper reads ErrorInfoAdapter back out, so
 * saving a warning obtained from a reader reuses the same adapter instead of copying it.
 */
using BelraVex.PlogConverter;
using BelraVex.ObmeRix.CommonTypes;
using ObviTo.AnalyzerReport.Enums;
using ObviTo.AnalyzerWarning.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace ObviTo.AnalyzerWarning.Implementations
{
	internal class AnalyzerWarning : IAnalyzerWarning
	{
		readonly ErrorInfoAdapter _errorInfoAdapter;
		readonly AnalysisConfiguration _analysisConfiguration;

		internal ErrorInfoAdapter ErrorInfoAdapter => _errorInfoAdapter;

		internal AnalyzerWarning(ErrorInfoAdapter errorInfoAdapter)
        {
			_errorInfoAdapter = errorInfoAdapter;

			BelraVex.ObmeRix.CommonTypes.AnalysisConfiguration analysisConfiguration = _errorInfoAdapter.AnalysisConfiguration;
			// A report item without a configuration leaves AnalysisConfiguration null for callers.
			if (analysisConfiguration != null)
			{
				_analysisConfiguration = new AnalysisConfiguration(analysisConfiguration);
			}
		}

		public AnalyzerType AnalyzerType => _errorInfoAdapter.ErrorInfo.AnalyzerType;

		public IAnalysisConfiguration AnalysisConfiguration => _analysisConfiguration;

		public uint CodeCurrent => _errorInfoAdapter.ErrorInfo.CodeCurrent;

		public uint CodeNext => _errorInfoAdapter.ErrorInfo.CodeNext;

		public uint CodePrev => _errorInfoAdapter.ErrorInfo.CodePrev;

		public string ErrorCode => _errorInfoAdapter.ErrorInfo.ErrorCode;

		public bool FalseAlarmMark => _errorInfoAdapter.ErrorInfo.FalseAlarmMark;

		public string FileName => _errorInfoAdapter.ErrorInfo.FileName;

		public bool IsRetired => _errorInfoAdapter.ErrorInfo.IsRetired;

		public uint Level => _errorInfoAdapter.ErrorInfo.Level;

		public int LineNumber => _errorInfoAdapter.ErrorInfo.LineNumber;

		public string Message => _errorInfoAdapter.ErrorInfo.Message;

		public uint CweId => _errorInfoAdapter.ErrorInfo.CweId;

		public string SastId => _errorInfoAdapter.ErrorInfo.SastId;

		public bool TrialMode => _errorInfoAdapter.ErrorInfo.TrialMode;

		public IEnumerable<string> ProjectNames => _errorInfoAdapter.ErrorInfo.ProjectNames;

		public IEnumerable<string> AnalyzedSourceFiles => _errorInfoAdapter.ErrorInfo.AnalyzedSourceFiles;

		/// <summary>
		/// New position wrappers are built lazily on each enumeration, so repeated reads yield
		/// distinct objects.
		/// </summary>
		public IEnumerable<IAnalyzerWarningPosition> Positions => _errorInfoAdapter.ErrorInfo.Positions.Select(p => new AnalyzerWarningPosition(p));

		public bool Favorite => _errorInfoAdapter.ErrorInfo.Favorite;

		public int DefaultOrder => _errorInfoAdapter.DefaultOrder;

		internal bool IsSameInternalObject(BelraVex.ObmeRix.CommonTypes.ErrorInfo other)
		{
			// Through the null-conditional, a null adapter gives true only when other is also
			// null.
			return ErrorInfoAdapter?.ErrorInfo == other;
		}
	}
}
