/*
 * Detection wizard step with only finish and cancel commands, raising property change
 * notifications.
 */
using System.ComponentModel;
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard
{
	public interface IProfessionalTestRunningStep : IWizardStep<IDetectionWizard>, INotifyPropertyChanged
	{
		ICommand FinishCommand { get; }
		ICommand CancelCommand { get; }
	}
}
