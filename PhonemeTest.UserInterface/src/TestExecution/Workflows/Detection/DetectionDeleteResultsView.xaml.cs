/*
 * Code-behind for the detection delete-results view; it only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows.Detection
{
    /// <summary>
    /// Interaction logic for DetectionDeleteResultsView.xaml
    /// </summary>
    public partial class DetectionDeleteResultsView : UserControl
    {
        public DetectionDeleteResultsView()
        {
            InitializeComponent();
        }
    }
}
