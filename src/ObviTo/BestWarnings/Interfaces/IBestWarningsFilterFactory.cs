/*
 * Builds a filter bound to one warning sequence, so FilterBestWarnings itself needs only a count.
 */
using ObviTo.AnalyzerWarning.Interfaces;
using System.Collections.Generic;

namespace ObviTo.BestWarnings.Interfaces
{
    public interface IBestWarningsFilterFactory
                                            {
                                                IBestWarningsFilter Create(IEnumerable<IAnalyzerWarning> anlayzerWarnings);
                                            }
}
