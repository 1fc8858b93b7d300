/*
 * Three cache tracking modes; Disabled is declared first, so it is zero and the default.
 */
namespace BelraVex.ObmeRix
{
    public enum DependencyCacheTrackingMode
    { 
        Disabled,
        ModifiedFilesOnly,
        ModifiedAndWarningsContainingFiles
    }
}
