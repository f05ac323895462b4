/*
 * Reports the run mode both as two flags and as a two-value enum, plus an integer start time.
 */
namespace Norlebex.PhonemeTest.Infrastructure
{
    public enum IntegrationMode 
    {
        RunningInNoah,
        RunningStandalone
    }

    public interface IIntegrationContext
    {
        bool IsRunningInNoah { get; }

        bool IsRunningStandalone { get; }

        int StartTime { get; }

        IntegrationMode IntegrationMode { get; }
    }
}
