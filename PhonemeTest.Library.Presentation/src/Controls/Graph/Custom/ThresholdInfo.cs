namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.Custom
{
    /// <summary>
    ///     Represents Data for Threshold (Min and Max in dB) of one Phoneme
    ///     Used for Output of MinMax!
    /// </summary>
    public class ThresholdInfo
    {
	    /// <summary>
	    /// The values are whole dB for each severity. Property order does not matter, since callers
	    /// choose by ThresholdLevel.
	    /// </summary>
	    public int MildMin { get; set; }
	    public int MildMax { get; set; }
	    public int SevereMin { get; set; }
	    public int SevereMax { get; set; }
	    public int ModerateMin { get; set; }
	    public int ModerateMax { get; set; }
    }
}
