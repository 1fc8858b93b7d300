/*
 * Raised by the report factories when a path's extension matches neither known report format.
 */
using System;

namespace ObviTo.AnalyzerReport.Exceptions
{
    public class UnknownAnalyzerReportFileExtentionException : Exception
    {
        internal UnknownAnalyzerReportFileExtentionException() : base("Invalid report file extention specified") { }
    }
}
