using System.Collections.Generic;

namespace ObviTo.AnalyzerReport.Enums
{
    /////////////////////////////////////////////////////////////////////////
    /// This class stores a dictionary of all AnalyzerType and available  ///
    /// levels each of them.                                              ///
    /////////////////////////////////////////////////////////////////////////
    public class AnalyzerLevelMap : Dictionary<AnalyzerType, AnalyzerLevelSet> 
    {
        public AnalyzerLevelMap() { }
    }

    /// <summary>
    /// This class stores a subset of available analyzer levels for a specific analyzer type.
    /// </summary>
    public class AnalyzerLevelSet : HashSet<uint>
    {
        /// <summary>
        /// A new set of levels 0 through 4 on each call, so callers may modify it.
        /// </summary>
        public static AnalyzerLevelSet GetDefaultLevels()
        {
            return new AnalyzerLevelSet { 0, 1, 2, 3, 4 };
        }
    }
}
