/*
 * Names the two singleton-check warnings, one for each hosting variant.
 */
namespace Norlebex.PhonemeTest.Infrastructure.Hosting
{
    public enum BootstrapperMessages
    {       
        NoahSingletonCheckWarning,
        StandaloneSingletonCheckWarning 
    }
}
