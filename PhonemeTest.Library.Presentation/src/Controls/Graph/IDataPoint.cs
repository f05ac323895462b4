using System.ComponentModel;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    /// <summary>
    /// Selection and highlight are separate states; both raise PropertyChanged.
    /// </summary>
    public interface IDataPoint : INotifyPropertyChanged
    {
        /// <summary>
        /// The data point is selected.
        /// </summary>
        /// <value>A boolean value indicating whether the data point is selected or not.</value>
        bool IsSelected { get; set; }

        /// <summary>
        /// The data point is highlighted.
        /// </summary>
        /// <value>A boolean value indicating whether the data point is highlighted or not.</value>
        bool IsHighlighted { get; set; }
    }
}
