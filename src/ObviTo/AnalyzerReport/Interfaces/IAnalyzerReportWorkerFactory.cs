/*
 * Creates report workers, constrained to IAnalyzerReportWorker, either from an explicit format
 * plus a path or from a single path that includes its extension.
 */
using ObviTo.AnalyzerReport.Enums;

namespace ObviTo.AnalyzerReport.Interfaces
{
    public interface IAnalyzerReportWorkerFactory<T> where T : IAnalyzerReportWorker
                                                                                {
                                                                                    T Create(AnalyzerReportFormat analyzerReportFormat, string analyzerReportPath);
                                                                                    /// <summary>
                                                                                    /// No format is passed here, so only the path and its
                                                                                    /// extension are available for choosing one.
                                                                                    /// </summary>
                                                                                    T Create(string analyzerReportPathWithExtention);
                                                                                }
}
