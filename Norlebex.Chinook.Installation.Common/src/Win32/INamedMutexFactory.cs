/*
 * Opens or creates a named mutex; createdNew reports whether this call created it.
 */
using System.Threading;

namespace Norlebex.Chinook.Installation.Common.Win32
{
    internal interface INamedMutexFactory
    {
        Mutex CreateMutex(bool initiallyOwned, string name, out bool createdNew);
    }
}
