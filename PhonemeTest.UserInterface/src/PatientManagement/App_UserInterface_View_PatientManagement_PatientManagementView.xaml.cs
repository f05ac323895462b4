/*
 * Code-behind for the patient list, bound to the injected view model.
 */
using System.Windows.Input;

namespace Norlebex.PhonemeTest.UserInterface.PatientManagement
{
    public partial class PatientManagementView
    {
        public PatientManagementView(PatientManagementViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        /// <summary>
        /// A double-click passes the mouse button state to StartTestResultsCommand.
        /// </summary>
        private void ControlOnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ((PatientManagementViewModel)DataContext).StartTestResultsCommand.Execute(e.ButtonState);
        }
    }
}
