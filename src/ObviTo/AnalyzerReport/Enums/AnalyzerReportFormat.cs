/*
 * Names the two report formats the worker factories accept in Create.
 */
namespace ObviTo.AnalyzerReport.Enums
{
    public enum AnalyzerReportFormat
    {
        Plog,
        Json
    }
}
