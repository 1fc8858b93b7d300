/*
 * Carries a caller-supplied message when a requested report format is not supported.
 */
using System;

namespace ObviTo.AnalyzerReport.Exceptions
{
    public class UnknownAnalyzerReportFormatException : Exception
    {
        internal UnknownAnalyzerReportFormatException(string message) : base(message) { }
    }
}
