/*
 * Declares the factory contract that supplies a Telvara Version COM object to its callers.
 */
using Version = Interop.Telvara.Version;

namespace Norlebex.Chinook.Installation.Noah.Internal
{
    #region Public

    public interface IVersionFactory
    {
        Version.IVersion CreateVersion();
    }

    #endregion
}
