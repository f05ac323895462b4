namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    /// <summary>
    /// Minor and major ticks are drawn; Hidden applies to the plot area axis.
    /// </summary>
    public enum TickType
    {
        /// <summary>
        /// Determines the minor tick
        /// </summary>
        Minor,

        /// <summary>
        /// Determines the major tick
        /// </summary>
        Major,

        /// <summary>
        /// Determines the hidden tick of the plot area axis
        /// </summary>
        Hidden
    }
}
