/*
 * Writes items as a JSON report by passing them and the path given at construction to Utils.
 */
using BelraVex.PlogConverter;
using System.Collections.Generic;

namespace ObviTo.AnalyzerReport.Implementations
{
    internal class JsonReportSaver : AnalyzerReportSaver
    {
        internal JsonReportSaver(string analyzerReportPath)
            : base(analyzerReportPath)
        { }

        protected override void SaveAnalyzerWarnings(IEnumerable<ErrorInfoAdapter> errorInfoAdapters)
        {
            Utils.SaveErrorsToJsonFile(errorInfoAdapters, analyzerReportPath);
        }
    }
}
