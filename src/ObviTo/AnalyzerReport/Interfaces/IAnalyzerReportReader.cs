/*
 * Reads an analyzer report back as a sequence of warnings, as a worker that the generic worker
 * factory can create.
 */
using ObviTo.AnalyzerWarning.Interfaces;
using System.Collections.Generic;
using System.Threading;

namespace ObviTo.AnalyzerReport.Interfaces
{
    public interface IAnalyzerReportReader: IAnalyzerReportWorker
                                                                {
                                                                   /// <summary>
                                                                   /// Takes a token for cancelling the read; the
                                                                   /// overload below has none.
                                                                   /// </summary>
                                                                   IEnumerable<IAnalyzerWarning> Read(CancellationToken cancellationToken);
                                                                   IEnumerable<IAnalyzerWarning> Read();
                                                                }
}
