namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.Custom
{
    /// <summary>
    /// Threshold levels in rising order of severity.
    /// </summary>
    public enum ThresholdLevel
    {
        /// <summary>
        /// Determines the mild threshold level.
        /// </summary>
        Mild, 

        /// <summary>
        /// Determines the moderate threshold level.
        /// </summary>
        Moderate, 
        
        /// <summary>
        /// Determines the severe threshold level.
        /// </summary>
        Severe
    }
}
