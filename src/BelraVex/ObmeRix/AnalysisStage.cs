/*
 * Names three analysis stages; their values follow declaration order, starting at zero.
 */
namespace BelraVex.ObmeRix
{
    public enum AnalysisStage
    {
        Intermodular,
        Analysis,
        UpdateTotalTasks
    }
}
