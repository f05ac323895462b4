/*
 * Default factory that creates a new Telvara VersionClass COM object on each CreateVersion call.
 */
using Version = Interop.Telvara.Version;

namespace Norlebex.Chinook.Installation.Noah.Internal
{
    #region Internal

    internal class VersionFactory : IVersionFactory
    {
        public Version.IVersion CreateVersion()
        {
            return new Version.VersionClass();
        }
    }

    #endregion
}
