/*
 * Reads the Noah server version from the Telvara Version COM object and returns it as a
 * System.Version. The COM object comes from an IVersionFactory, which is VersionFactory unless
 * another one is passed to the internal constructor. TryGetNoahVersion requires an STA thread. The
 * extension method calls it directly on an STA thread and otherwise through
 * CrossThreadRunner.RunInSTA.
 */
namespace Norlebex.Chinook.Installation.Noah
{
    using Version = Interop.Telvara.Version;
    using System;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Threading;
    using Norlebex.Chinook.Installation.Common;
    using Norlebex.Chinook.Installation.Common.Threading;
    using Norlebex.Chinook.Installation.Noah.Internal;

    #region Public

    public class VersionAccess
    {
        private readonly IVersionFactory _versionFactory;

        public VersionAccess()
            : this(new VersionFactory())
        {
        }

        internal VersionAccess(IVersionFactory versionFactory)
        {
            _versionFactory = versionFactory;
        }

        /// <summary>
        /// Returns false with a null version only when a COMException is thrown while creating or
        /// querying the COM object; any other exception propagates.
        /// </summary>
        public bool TryGetNoahVersion(out System.Version version)
        {
            ApartmentState apartmentState = Thread.CurrentThread.GetApartmentState();

            // Checked before any COM object is created, so a caller on a non-STA thread gets an
            // InvalidOperationException rather than a false result.
            if (apartmentState != ApartmentState.STA)
            {
                throw new InvalidOperationException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Thread in ApartmentState {0} but method requires it to be in ApartmentState STA",
                        apartmentState));
            }

            try
            {
                Version.IVersion versionObject = _versionFactory.CreateVersion();

                int majorMinorVersion = 0;
                // MS holds major and minor, and LS holds build and revision, each packed as two
                // 16-bit halves of one int.
                versionObject.GetNoahServerVersionMS(ref majorMinorVersion);

                int buildRevisionVersion = 0;
                versionObject.GetNoahServerVersionLS(ref buildRevisionVersion);

                int major;
                int minor;
                // The low half is the minor number and the high half is the major, so 0x00030002
                // gives major 3 and minor 2.
                SplitVersion(majorMinorVersion, out minor, out major);

                int build;
                int revision;
                SplitVersion(buildRevisionVersion, out revision, out build);

                version = new System.Version(major, minor, build, revision);
                return true;
            }
            catch (COMException)
            {
                version = null;
                return false;
            }
        }

        public bool IsSTAThread()
        {
            return Thread.CurrentThread.GetApartmentState() == ApartmentState.STA;
        }

        private static void SplitVersion(int version, out int firstHalf, out int secondHalf)
        {
            // GetBytes follows the machine's byte order, so offsets 0 and 2 give the low and high
            // 16 bits on a little-endian machine.
            var versionBytes = BitConverter.GetBytes(version);
            firstHalf = BitConverter.ToInt16(versionBytes, 0);
            secondHalf = BitConverter.ToInt16(versionBytes, 2);
        }
    }

    #endregion

    public static class VersionAccessExtensions
    {
        public static bool TryGetNoahVersionThreadApartmentAware(
            this VersionAccess versionAccess,
            out System.Version version)
        {
            versionAccess.ArgumentNotNull("versionAccess");
            if (versionAccess.IsSTAThread())
            {
                return versionAccess.TryGetNoahVersion(out version);
            }

            // An out parameter can't be captured by a lambda, so the result goes through this
            // local and is copied out afterwards.
            System.Version tempVersion = null;
            bool result = CrossThreadRunner
                .RunInSTA(() => versionAccess.TryGetNoahVersion(out tempVersion));
            version = tempVersion;
            return result;
        }
    }
}
