/*
 * A user control whose code-behind does nothing but load its XAML.
 */
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows.Recognition
{
    /// <summary>
    /// Interaction logic for RecognitionDeleteResultsView.xaml
    /// </summary>
    public partial class RecognitionDeleteResultsView : UserControl
    {
        public RecognitionDeleteResultsView()
        {
            // Loads the content declared in the XAML; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
