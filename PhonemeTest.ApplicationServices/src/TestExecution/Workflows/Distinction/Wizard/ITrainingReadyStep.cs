/*
 * Training ready step with cancel and start-training commands, also exposing the actual sequence
 * info.
 */
using System.ComponentModel;
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Wizard
{
	public interface ITrainingReadyStep : IWizardStep<IDistinctionWizard>, INotifyPropertyChanged
	{
		ICommand CancelCommand { get; }
		ICommand StartTrainingCommand { get; }

		IDistinctionSequenceInfo ActualSequenceInfo { get; }
	}
}
