/*
 * Converts public warnings back into ErrorInfoAdapter items for the savers, through one shared
 * instance. Warnings created by this library return their stored adapter, while any other
 * implementation is copied field by field into a new ErrorInfo.
 */
using BelraVex.PlogConverter;
using BelraVex.ObmeRix.CommonTypes;
using ObviTo.AnalyzerWarning.Implementations;
using ObviTo.AnalyzerWarning.Interfaces;
using System.Linq;

namespace ObviTo.AnalyzerWarning.Internal
{
	internal class AnalyzerWarningsMapper
	{
		internal static AnalyzerWarningsMapper Instance = new AnalyzerWarningsMapper();

		private AnalyzerWarningsMapper() { }

		internal ErrorInfoAdapter Map(IAnalyzerWarning anlayzerWarningInterface)
		{
			// Returning the stored adapter keeps the original ErrorInfo and default order without
			// copying.
			if (anlayzerWarningInterface is Implementations.AnalyzerWarning anlayzerWarning)
			{
				return anlayzerWarning.ErrorInfoAdapter;
			}

			// Project names and analyzed files go into sorted sets, so duplicates collapse and
			// order follows the default string comparer; a null collection makes the SortedSet
			// constructor throw ArgumentNullException.
			ErrorInfo errorInfo = new ErrorInfo
			{
				AnalyzerType = anlayzerWarningInterface.AnalyzerType,
				CodeCurrent = anlayzerWarningInterface.CodeCurrent,
				CodeNext = anlayzerWarningInterface.CodeNext,
				CodePrev = anlayzerWarningInterface.CodePrev,
				ErrorCode = anlayzerWarningInterface.ErrorCode,
				FalseAlarmMark = anlayzerWarningInterface.FalseAlarmMark,
				FileName = anlayzerWarningInterface.FileName,
				IsRetired = anlayzerWarningInterface.IsRetired,
				Level = anlayzerWarningInterface.Level,
				LineNumber = anlayzerWarningInterface.LineNumber,
				Message = anlayzerWarningInterface.Message,
				Favorite = anlayzerWarningInterface.Favorite,
				CweId = anlayzerWarningInterface.CweId,
				SastId = anlayzerWarningInterface.SastId,
				TrialMode = anlayzerWarningInterface.TrialMode,
				ProjectNames = new System.Collections.Generic.SortedSet<string>(anlayzerWarningInterface.ProjectNames),
				AnalyzedSourceFiles = new System.Collections.Generic.SortedSet<string>(anlayzerWarningInterface.AnalyzedSourceFiles),
				Positions = new SourceFilePositions(anlayzerWarningInterface.Positions.Select(p => new SourceFilePosition(p.FilePath, (int)p.LineNumber)).ToList()),
			};

			// The caller's DefaultOrder is carried over unchanged into the new adapter.
			return new ErrorInfoAdapter(errorInfo, anlayzerWarningInterface.DefaultOrder);
		}
	}
}
