namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    /// <summary>
    /// Values 0 to 2 go from front to back.
    /// </summary>
    public enum AdornerLayer
    {
        ///<summary>
        /// The adorner layer in front of datasrires.
        /// </summary>
        InFrontDataSeries = 0,

        ///<summary>
        /// The adorner layer behind datasrires.
        /// </summary>
        BehindDataSeries = 1,

        ///<summary>
        /// The adorner layer behind grid.
        /// </summary>
        BehindDataGrid = 2
    }
}
