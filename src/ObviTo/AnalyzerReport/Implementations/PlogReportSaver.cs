/*
 * Writes items as a Plog report to the path given at construction.
 */
using BelraVex.PlogConverter;
using System.Collections.Generic;
using System.IO;

namespace ObviTo.AnalyzerReport.Implementations
{
    internal class PlogReportSaver : AnalyzerReportSaver
    {
        internal PlogReportSaver(string analyzerReportPath)
            : base(analyzerReportPath)
        {}

        protected override void SaveAnalyzerWarnings(IEnumerable<ErrorInfoAdapter> errorInfoAdapters)
        {
            // FileMode.Create truncates an existing file or creates a new one.
            Utils.SaveErrorsToPlogFile(errorInfoAdapters, new FileStream(analyzerReportPath, FileMode.Create));
        }
    }
}
