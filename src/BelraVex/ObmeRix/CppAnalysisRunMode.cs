namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Stages a C++ analysis run can be in.
    /// </summary>
    public enum CppAnalysisRunMode
    {
      AnalysisCanceled, //stops the analysis manager
      Default, //single run
      FirstRun,
      MergeRun,
      SecondRun,
    }
}
