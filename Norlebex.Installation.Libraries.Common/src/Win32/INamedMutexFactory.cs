/*
 * Contract for creating or opening a named mutex and reporting whether it was new.
 */
using System.Threading;

namespace Norlebex.Installation.Libraries.Common.Win32
{
    internal interface INamedMutexFactory
    {
        Mutex CreateMutex(bool initiallyOwned, string name, out bool createdNew);
    }
}
