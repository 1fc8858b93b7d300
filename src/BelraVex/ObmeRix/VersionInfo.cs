/*
 * Full and short version strings as constants, copied into callers at compile time.
 */
namespace BelraVex.ObmeRix
{
    public static class VersionInfo
    {
        public const string Current = "8.01.0.0";
        public const string ShortCurrent = "8.01";
    }
}
