/*
 * Step with cancel, a further training start and a test start, so training can be repeated before
 * testing.
 */
using System.ComponentModel;
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Wizard
{
	public interface ITrainingCompletedStep : IWizardStep<IDistinctionWizard>, INotifyPropertyChanged
	{
		ICommand CancelCommand { get; }
		ICommand StartTrainingCommand { get; }
		ICommand StartTestCommand { get; }
	}
}
