// Stand-in for the Version COM server of the Noah 3 host (Interop.Telvara.Version): it answers the
// version of the Noah server that NoahServer holds, and can't be created while no Noah is installed.
using System;
using System.Runtime.InteropServices;

namespace Interop.Telvara.Version
{
    public interface IVersion
    {
        /// <summary>
        /// Major in the high 16 bits, minor in the low 16 bits.
        /// </summary>
        void GetNoahServerVersionMS(ref int pVersionMS);

        /// <summary>
        /// Build in the high 16 bits, revision in the low 16 bits.
        /// </summary>
        void GetNoahServerVersionLS(ref int pVersionLS);
    }

    public class VersionClass : IVersion
    {
        private const int ClassNotRegistered = unchecked((int)0x80040154);

        private readonly System.Version _version;

        public VersionClass()
        {
            _version = NoahServer.Version;
            if (_version == null)
            {
                throw new COMException("Class not registered: Noah is not installed", ClassNotRegistered);
            }
        }

        public void GetNoahServerVersionMS(ref int pVersionMS)
        {
            pVersionMS = Words(_version.Major, _version.Minor);
        }

        public void GetNoahServerVersionLS(ref int pVersionLS)
        {
            pVersionLS = Words(_version.Build, _version.Revision);
        }

        private static int Words(int high, int low)
        {
            return (Math.Max(high, 0) << 16) | (Math.Max(low, 0) & 0xFFFF);
        }
    }

    /// <summary>
    /// The installed Noah server: tests set Version, a run takes it from the NOAH_SERVER_VERSION
    /// environment setting (for example 3.7.1.0); none means no Noah is installed.
    /// </summary>
    public static class NoahServer
    {
        public static System.Version Version { get; set; } = Parse(Environment.GetEnvironmentVariable("NOAH_SERVER_VERSION"));

        private static System.Version Parse(string version)
        {
            return string.IsNullOrEmpty(version) ? null : new System.Version(version);
        }
    }
}
