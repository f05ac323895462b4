/*
 * Distinction ready step offering finish and two start commands, one for training and one for the
 * test.
 */
using System.ComponentModel;
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Wizard
{
	public interface ISequencesReadyStep : IWizardStep<IDistinctionWizard>, INotifyPropertyChanged
	{
		ICommand FinishCommand { get; }
		ICommand StartTrainingCommand { get; }
		ICommand StartTestCommand { get; }
	}
}
