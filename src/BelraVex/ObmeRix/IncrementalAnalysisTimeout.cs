/*
 * Incremental timeout choices; each value is the named minutes times sixty, e.g. 1 gives 60.
 */
namespace BelraVex.ObmeRix
{
    public enum IncrementalAnalysisTimeout
    {
        After_1_minute = 60,
        After_2_minutes = 120,
        After_5_minutes = 300,
        After_10_minutes = 600,
        No_timeout = 999999,
    }
}
