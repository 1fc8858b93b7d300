/*
 * Builds readers, adding a third overload that takes an AnalyzerReportReaderSettings object to the
 * generic Create methods that take a format and path or a path alone.
 */
namespace ObviTo.AnalyzerReport.Interfaces
{
    public interface IAnalyzerReportReaderFactory: IAnalyzerReportWorkerFactory<IAnalyzerReportReader>
                                                                                                {
                                                                                                    IAnalyzerReportReader Create(AnalyzerReportReaderSettings analyzerReportReaderSettings);
                                                                                                }
}
