/*
 * Defines the read-only view of one analyzer warning that readers yield, savers write and the
 * best-warnings filter picks from. It carries the diagnostic's code, message, level and location,
 * flags for marking and retirement, and links to the analysis configuration, project names,
 * analyzed source files and extra positions.
 */
using ObviTo.AnalyzerReport.Enums;
using System.Collections.Generic;

namespace ObviTo.AnalyzerWarning.Interfaces
{
    public interface IAnalyzerWarning
                                                                {
                                                                   IAnalysisConfiguration AnalysisConfiguration { get; }
                                                                   AnalyzerType AnalyzerType { get; }
                                                                   uint CodeCurrent { get; }
                                                                   uint CodeNext { get; }
                                                                   uint CodePrev { get; }
                                                                   string ErrorCode { get; }
                                                                   bool FalseAlarmMark { get; }
                                                                   string FileName { get; }
                                                                   bool IsRetired { get; }
                                                                   uint Level { get; }
                                                                   /// <summary>
                                                                   /// LineNumber is a signed int, whereas
                                                                   /// IAnalyzerWarningPosition.LineNumber is uint, so
                                                                   /// converting between them needs a check for negative
                                                                   /// values.
                                                                   /// </summary>
                                                                   int LineNumber { get; }
                                                                   string Message { get; }
                                                                   bool Favorite { get; }
                                                                   int DefaultOrder { get; }
                                                                   /// <summary>
                                                                   /// CweId and SastId are separate classifier fields,
                                                                   /// one numeric and one string.
                                                                   /// </summary>
                                                                   uint CweId { get; }
                                                                   string SastId { get; }
                                                                   bool TrialMode { get; }
                                                                   IEnumerable<string> ProjectNames { get; }
                                                                   IEnumerable<string> AnalyzedSourceFiles { get; }
                                                                   /// <summary>
                                                                   /// Positions holds file-and-line pairs as
                                                                   /// IAnalyzerWarningPosition; like the other sequences
                                                                   /// here it is a plain IEnumerable, so its count and
                                                                   /// the cost of enumerating it again depend on the
                                                                   /// implementation.
                                                                   /// </summary>
                                                                   IEnumerable<IAnalyzerWarningPosition> Positions { get; }
                                                                }
}
