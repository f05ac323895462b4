namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    /// <summary>
    /// What the selection adorner shows when no series is selected.
    /// </summary>
    public enum SelectionAdornerEmptySelectionMode
    {
        ///<summary>
        /// Dims all data series, when selection is empty. DataView's SelectedDataSeries property.
        /// </summary>
        DimCurves,
    
        ///<summary>
        /// Hadorner doesn't do anything; all data series have their normal looks.
        /// </summary>
        DoNothing, 
    }
}
