/*
 * Four level-display choices; Preserve_Current_Levels is zero and so the default.
 */
namespace BelraVex.ObmeRix
{
    public enum IncrementalDepthLevels
    {
        Preserve_Current_Levels,
        Show_Level1_Only,
        Show_Level1_and_Level2,
        Show_All_Levels
    }
}
