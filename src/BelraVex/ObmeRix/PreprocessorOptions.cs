/*
 * Three preprocessor choices whose implicit values 0 to 2 match the same-named PreprocessorEnum
 * members.
 */
namespace BelraVex.ObmeRix
{
    public enum PreprocessorOptions
    {
        VisualCPP,
        Clang,
        VisualCPPAfterClang
    }
}
