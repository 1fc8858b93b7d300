/*
 * Lists preprocessor kinds with explicit values; Unknown is -1, so a default zero value means
 * VisualCPP, not Unknown.
 */
namespace BelraVex.ObmeRix
{
    public enum PreprocessorEnum
    {
        Unknown = -1,
        VisualCPP = 0,
        Clang = 1,
        VisualCPPAfterClang = 2,
        BorlandCpp = 3,
        MicrosoftClang = 4,
        gcc = 5,
        keil5arm = 6,
        iar_arm = 7,
        ClangCL = 8,
        ti_arm_cgt = 9,
        c6000 = 10,
        ti_c2000_cgt = 11,
        Intel = 12,
    }
}
