namespace ObviTo.AnalyzerReport.Interfaces
{
    /// <summary>
    /// Common base of report readers and savers; it lets one factory interface serve both.
    /// </summary>
    public interface IAnalyzerReportWorker
                                {
                                }
}
