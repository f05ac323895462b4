namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
    /// <summary>
    /// Termination reason of logatome, only item of type RecognitionItemType.TestStimulus will hold a termination type different than RecognitionTerminationType.None
    /// </summary>
    public enum RecognitionTerminationType
    {
        /// <summary>
        /// The values are ordinals, so new reasons go at the end to keep stored results readable.
        /// </summary>
        None,               // no termination reason available
        NumberOfPresentation, // no termination reason set; we stopped due to max number of presentations
        TurningPoint,       // TurningPoint termination reason => should be set only by the algorithm, not by view
        TurningPointShort,  // TurningPointShort termination reason => set only by the algorithm, not by views
        MaxAtLowerLimit,      // MaxOnLowerLimit = termination reason usually set by algorithm whenever too much values at lower limit were presented
        MaxAtUpperLimit,     // MaxOutput = termination reason usually set by algorithm whenever we reached maximum allowed output
        AtLowerLimit,       // AtLowerLimit termination reason - not used anymore - remains for backward capability
        AtUpperLimit,       // AtUpperLimit termination reason - not used anymore - remains for backward capability
        BelowLowerLimit,    // BelowLowerLimit termination reason - not used anymore - remains for backward capability
        DetectedForSure,    // answers "11": recognized at once, the detection threshold is taken as the result
        NotEnoughLogatomesCorrect,     // answer patterns 011, 010, 001, 1001, 1010 => no valid result, last level is taken
        NotEnoughBaseLogatomesCorrect  // answer pattern 1011 => no valid result, last level is taken
    }
}
