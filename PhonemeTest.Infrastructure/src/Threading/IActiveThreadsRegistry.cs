/*
 * Accepts registration and removal of active thread controllers, each of which can stop its own
 * thread.
 */
namespace Norlebex.PhonemeTest.Infrastructure.Threading
{
    public interface IActiveThreadsRegistry
    {
        void RegisterController(IActiveThreadController activeThreadController);
        void UnregisterController(IActiveThreadController activeThreadController);
    }
}
