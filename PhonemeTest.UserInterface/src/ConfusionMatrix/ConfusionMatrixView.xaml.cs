using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.ConfusionMatrix
{
    /// <summary>
    /// Interaction logic for ConfusionMatrixView.xaml
    /// </summary>
    public partial class ConfusionMatrixView : UserControl
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfusionMatrixView"/> class.
        /// </summary>
        public ConfusionMatrixView()
        {
            // No DataContext is set here, so it has to come from the host of this view or be
            // inherited from it.
            InitializeComponent();
        }
    }
}
