namespace Norlebex.PhonemeTest.Domain.Execution.Detection
{
    /// <summary>
    /// Why a detection item stopped. The values are ordinals, so keep their order for stored
    /// results.
    /// </summary>
    public enum DetectionTerminationType
    {
        None,               // no termination reason available
        NumberOfPresentation, // no termination reason set; we stopped due to max number of presentations
        TurningPoint,       // TurningPoint termination reason => should be set only by the algorithm, not by view
        TurningPointShort,  // TurningPointShort termination reason => set only by the algorithm, not by views
        MaxAtLowerLimit,      // MaxOnLowerLimit = termination reason usually set by algorithm whenever too much values at lower limit were presented
        MaxAtUpperLimit     // MaxOutput = termination reason usually set by algorithm whenever we reached maximum allowed output
    }
}
