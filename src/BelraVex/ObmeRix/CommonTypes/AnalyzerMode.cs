using System;

namespace BelraVex.ObmeRix.CommonTypes
{
    /// <summary>
    /// Bit flags, so modes combine; Viva64 | GA equals 5.
    /// </summary>
    [Flags]
    public enum AnalyzerMode
    {
        /// <summary>
        /// No analysis
        /// </summary>
        None = 0,

        /// <summary>
        /// 64-bit error detection
        /// </summary>
        Viva64 = 1 << 0,

        /// <summary>
        /// OpenMP error detection
        /// </summary>
        VivaMP = 1 << 1,

        /// <summary>
        /// General-purpose analysis
        /// </summary>
        GA = 1 << 2,

        /// <summary>
        /// Embedded and SIMD extensions verification
        /// </summary>
        OP = 1 << 3,

        /// <summary>
        /// C# analysis
        /// </summary>
        CS = 1 << 4,

        /// <summary>
        /// MISRA analysis
        /// </summary>
        MISRA = 1 << 5,

        /// <summary>
        /// AUTOSAR analysis
        /// </summary>
        AUTOSAR = 1 << 6,

        /// <summary>
        /// OWASP analysis
        /// </summary>
        OWASP = 1 << 7,

        /// <summary>
        /// Every analysis is disabled; no combination of the flags above gives this value
        /// </summary>
        DoNothing = 1 << 8,
    };
}
