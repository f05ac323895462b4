/*
 * Code-behind for the recognition help view; it only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows.Recognition
{
    /// <summary>
    /// Interaction logic for RecognitionHelpView.xaml
    /// </summary>
    public partial class RecognitionHelpView : UserControl
    {
        public RecognitionHelpView()
        {
            InitializeComponent();
        }
    }
}
