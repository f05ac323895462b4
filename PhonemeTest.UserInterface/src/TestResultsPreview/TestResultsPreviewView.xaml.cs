/*
 * Hosts the test results preview, using the injected view model as DataContext after the XAML
 * loads.
 */
using System.Windows.Controls;
using Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.Custom;

namespace Norlebex.PhonemeTest.UserInterface.TestResultsPreview
{
    public partial class TestResultsPreviewView : UserControl
    {
        public TestResultsPreviewView(TestResultsPreviewViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
