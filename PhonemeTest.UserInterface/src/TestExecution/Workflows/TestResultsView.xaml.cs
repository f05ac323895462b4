using System.Windows.Controls;
using Norlebex.PhonemeTest.UserInterface.TestResult;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows
{
    /// <summary>
    /// Interaction logic for <see cref="TestResultsView"/>.
    /// </summary>
    public partial class TestResultsView : UserControl
    {
        #region ctor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="wizard">The View Model.</param>
        public TestResultsView(TestResultsViewModel wizard)
        {
            InitializeComponent();

            // The view model becomes the data context before the list selection is set, so
            // bindings inside the view resolve against it from the first layout pass.
            this.DataContext = wizard;

            // Preselects the session list with the result the view model currently holds.
            this.ListBoxSessions.InitializeListSelection(wizard.CurrentTestResult);
        }

        #endregion
    }
}
