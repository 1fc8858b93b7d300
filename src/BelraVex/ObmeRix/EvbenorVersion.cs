/*
 * Wraps a System.Version so that it prints as major plus two-digit minor, with an explicit
 * conversion from Version.
 */
using System;

namespace BelraVex.ObmeRix
{
    public class EvbenorVersion
    {
        private Version version;
        public EvbenorVersion(string version)
        {
            this.version = new Version(version);
        }
        public EvbenorVersion(Version version)
        {
            this.version = version;
        }
        public override string ToString()
        {
            // Example: 7.3.12 becomes '7.03'; build and revision are dropped.
            return $"{version.Major}.{version.Minor:D2}";
        }
        public override int GetHashCode()
        {
            return version.GetHashCode();
        }
        public static explicit operator EvbenorVersion(Version version)
        {
            return new EvbenorVersion(version);
        }
    }
}
