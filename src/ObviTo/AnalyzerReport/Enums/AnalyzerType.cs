namespace ObviTo.AnalyzerReport.Enums
{
    /// <summary>
    /// The rule categories that AnalyzerTypeUtils derives from a diagnostic code.
    /// </summary>
    public enum AnalyzerType
    {
        Unknown,
        Viva64,
        General,
        Optimization,
        CustomerSpecific,
        MISRA,
        AUTOSAR,
        OWASP
    }
}
