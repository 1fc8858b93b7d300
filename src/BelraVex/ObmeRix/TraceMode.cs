/*
 * Three trace verbosity levels, from Off at zero to Verbose at two.
 */
namespace BelraVex.ObmeRix
{
    public enum TraceMode
    {
        Off, Information, Verbose
    }
}
