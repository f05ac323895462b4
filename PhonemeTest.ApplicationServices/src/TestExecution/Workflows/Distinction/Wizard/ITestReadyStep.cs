/*
 * Distinction ready step with cancel and start-test commands, also exposing the actual sequence
 * info.
 */
using System.ComponentModel;
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Wizard
{
	public interface ITestReadyStep : IWizardStep<IDistinctionWizard>, INotifyPropertyChanged
	{
		ICommand CancelCommand { get; }
		ICommand StartTestCommand { get; }

		IDistinctionSequenceInfo ActualSequenceInfo { get; }
	}
}
