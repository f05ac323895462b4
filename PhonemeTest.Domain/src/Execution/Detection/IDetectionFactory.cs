/*
 * Builds detection objects from an IDetectionConfiguration: either a fresh IDetection or an
 * existing one given that configuration, plus new test sequences.
 */
using Norlebex.PhonemeTest.Domain.Configuration.Detection;

namespace Norlebex.PhonemeTest.Domain.Execution.Detection
{
    public interface IDetectionFactory
    {
        IDetection CreateNew(IDetectionConfiguration detectionConfiguration);

        IDetection Initialize(IDetectionConfiguration detectionConfiguration, IDetection detection);

        IDetectionSequence CreateTestSequence();
    }
}
