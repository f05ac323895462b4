/*
 * Timer callback contract with a single parameterless OnTick method.
 */
namespace Norlebex.PhonemeTest.Library.Presentation.Threading
{
    public interface IWeakDispatcherTimerCallbackHandler
    {
        void OnTick();
    }
}
