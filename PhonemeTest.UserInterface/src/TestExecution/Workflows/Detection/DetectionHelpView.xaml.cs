/*
 * Code-behind for the detection help view; it only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows.Detection
{
    /// <summary>
    /// Interaction logic for DetectionHelpView.xaml
    /// </summary>
    public partial class DetectionHelpView : UserControl
    {
        public DetectionHelpView()
        {
            InitializeComponent();
        }
    }
}
