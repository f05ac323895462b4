/*
 * Creates IVersion objects from the Telvara version interop library.
 */
using Interop.Telvara.Version;

namespace Norlebex.Installation.Libraries.Noah.Internal.Version
{
    public interface INoahVersionClassFactory
    {
        IVersion CreateVersion();
    }
}
