using System.Windows;
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.Reporting.ConfusionMatrix
{
    /// <summary>
    /// Template selector for the cells used in confusion matrix
    /// </summary>
    public class CellDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the top left cell template
        /// </summary>
        public DataTemplate TopLeftCellTemplate { get; set; }

        /// <summary>
        /// Gets or sets the empty cell template
        /// </summary>
        public DataTemplate EmptyCellTemplate { get; set; }

        /// <summary>
        /// Gets or sets the correct cell template
        /// </summary>
        public DataTemplate CorrectCellTemplate { get; set; }

        /// <summary>
        /// Gets or sets the problem cell template
        /// </summary>
        public DataTemplate ProblemCellTemplate { get; set; }

        /// <summary>
        /// Gets or sets the top cell template
        /// </summary>
        public DataTemplate TopCellTemplate { get; set; }

        /// <summary>
        /// Gets or sets the left cell template
        /// </summary>
        public DataTemplate LeftCellTemplate { get; set; }

        /// <summary>
        /// Selects the template matching the type of the cell
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Checks go by exact cell type. LogatomeCell and BaseCell have no template of their
            // own and fall back to the default.
            if (item is TopLeftCell)
                return TopLeftCellTemplate;
            if (item is TopCell)
                return TopCellTemplate;
            if (item is LeftCell)
                return LeftCellTemplate;
            if (item is EmptyCell)
                return EmptyCellTemplate;
            if (item is CorrectCell)
                return CorrectCellTemplate;
            if (item is ProblemCell)
                return ProblemCellTemplate;

            // Returns the default selection for null and for unknown cell types.
            return base.SelectTemplate(item, container);            
        }
    }
}
