/*
 * MISRA C edition choices whose underlying values equal the edition year, e.g. 2012.
 */
namespace BelraVex.ObmeRix
{
    public enum MisraCVersion
    {
        MISRA_C_2012 = 2012,
        MISRA_C_2023 = 2023
    }
}
