/*
 * Detection running step. Besides finish and cancel, it exposes the sequence info and the domain
 * detection phonemes of the sequence as an enumerable.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Norlebex.PhonemeTest.Domain.Execution.Detection;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard
{
	public interface ITestRunningStep : IWizardStep<IDetectionWizard>, INotifyPropertyChanged
	{
		ICommand FinishCommand { get; }
		ICommand CancelCommand { get; }
		IDetectionSequenceInfo DetectionSequenceInfo { get; }
		IEnumerable<IDetectionPhoneme> SequencePhonemes { get; }
	}
}
