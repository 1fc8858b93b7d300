/*
 * SaveToFile takes no path, so where and how the warnings are written comes from how the saver was
 * created, such as the factory's path and format.
 */
using ObviTo.AnalyzerWarning.Interfaces;
using System.Collections.Generic;

namespace ObviTo.AnalyzerReport.Interfaces
{
    public interface IAnalyzerReportSaver: IAnalyzerReportWorker
                                                                {
                                                                    void SaveToFile(IEnumerable<IAnalyzerWarning> anlayzerWarnings);
                                                                }
}
