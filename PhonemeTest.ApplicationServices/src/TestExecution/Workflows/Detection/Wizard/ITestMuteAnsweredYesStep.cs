/*
 * Detection wizard step with cancel and finish commands, the same shape as the aborting and
 * completed steps.
 */
using System.ComponentModel;
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard
{
	public interface ITestMuteAnsweredYesStep : IWizardStep<IDetectionWizard>, INotifyPropertyChanged
	{
		ICommand CancelCommand { get; }
		ICommand FinishCommand { get; }
	}
}
