/*
 * Wraps a SourceFilePosition for the public interface, reading its path and line on each access.
 */
using BelraVex.ObmeRix.CommonTypes;
using ObviTo.AnalyzerWarning.Interfaces;

namespace ObviTo.AnalyzerWarning.Implementations
{
	internal class AnalyzerWarningPosition : IAnalyzerWarningPosition
	{
		readonly SourceFilePosition _sourceFilePosition;

		internal AnalyzerWarningPosition(SourceFilePosition sourceFilePosition)
        {
			_sourceFilePosition = sourceFilePosition;
		}

		public string FilePath => _sourceFilePosition.FilePath;

		/// <summary>
		/// In an unchecked context a negative line wraps, e.g. -1 becomes 4294967295.
		/// </summary>
		public uint LineNumber => (uint)_sourceFilePosition.LineNumber;
	}
}
