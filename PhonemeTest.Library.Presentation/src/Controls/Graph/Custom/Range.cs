namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.Custom
{
    /// <summary>
    ///     Represents the Min and Max Value of one Phoneme
    ///     Used for Input of Amplitude and Frequency
    /// </summary>
    public class Range
    {
        /// <summary>
        /// Nothing here checks that Min is at most Max.
        /// </summary>
        public double Min { get; set; }
        public double Max { get; set; }
    }
}
