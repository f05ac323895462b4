namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    /// <summary>
    /// Layers on which a data series can be drawn.
    /// </summary>
    public enum DataSeriesLayer
    {
        ///<summary>
        /// The data series layer.
        /// </summary>
        DataSeries = 0,
    
        ///<summary>
        /// The compressed (in some sense) data series layer.
        /// </summary>
        CompressedDataSeries = 1
    }
}
