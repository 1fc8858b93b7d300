/*
 * Picks a subset of warnings; the default count is the BestWarningsManager constant, which C#
 * compiles into each call site that omits the argument.
 */
using BelraVex.ObmeRix;
using ObviTo.AnalyzerWarning.Interfaces;
using System.Collections.Generic;

namespace ObviTo.BestWarnings.Interfaces
{
    public interface IBestWarningsFilter
                                {
                                    IEnumerable<IAnalyzerWarning> FilterBestWarnings(int warningsCount = BestWarningsManager.BestWarningsCountAfterFiltration);
                                }
}
