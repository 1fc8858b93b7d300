/*
 * Pairs a file path with a line number, held as uint so it cannot be negative, for one location of
 * a warning.
 */
namespace ObviTo.AnalyzerWarning.Interfaces
{
    public interface IAnalyzerWarningPosition
                                                                {
                                                                   string FilePath { get; }
                                                                   uint LineNumber { get; }
                                                                }
}
