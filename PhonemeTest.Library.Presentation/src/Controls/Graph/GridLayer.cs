namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    /// <summary>
    /// Only one grid layer exists.
    /// </summary>
    public enum GridLayer
    {
        ///<summary>
        /// The data grid layer.
        /// </summary>
        DataGrid = 0
    }
}
