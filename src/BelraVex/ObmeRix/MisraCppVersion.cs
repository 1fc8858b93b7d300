/*
 * MISRA C++ edition choices whose underlying values equal the edition year, e.g. 2008.
 */
namespace BelraVex.ObmeRix
{
    public enum MisraCppVersion
    {
        MISRA_Cpp_2008 = 2008,
        MISRA_Cpp_2023 = 2023
    }
}
