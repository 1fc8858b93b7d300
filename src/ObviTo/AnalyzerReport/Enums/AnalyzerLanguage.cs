using System;

namespace ObviTo.AnalyzerReport.Enums
{
    /// <summary>
    /// Each language is its own bit, so values combine. Unknown is bit 0 rather than zero, and
    /// AnyEVBENORLanguage leaves it out.
    /// </summary>
    [Flags]
    public enum AnalyzerLanguage : int
                                {
                                    Unknown = 1,
                                    CCpp = 1 << 1,
                                    Cs = 1 << 2,
                                    Java = 1 << 3,
                                    Kotlin = 1 << 4,
                                    ECMAScript = 1 << 5,
                                    Go = 1 << 6,
                                    Python = 1 << 7,
                                    AnyEVBENORLanguage = CCpp | Cs | Java | Kotlin | ECMAScript | Go | Python
                                }
}
