using System.ComponentModel;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    /// <summary>
    /// Values go from back (0) to front (2), the reverse of AdornerLayer; the converter maps text
    /// to these values.
    /// </summary>
    [TypeConverter(typeof(AnnotationLayerConverter))]
    public enum AnnotationLayer
    {
        ///<summary>
        /// The annotation layer behind grid lines.
        /// </summary>
        BehindGridLines = 0,

        ///<summary>
        /// The annotation layer behind data series.
        /// </summary>
        BehindDataSeries = 1,

        ///<summary>
        /// The annotation layer in front of data series.
        /// </summary>
        InFrontDataSeries = 2
    }
}
