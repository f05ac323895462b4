/*
 * Recognition wizard step active during a test. Besides cancel and finish commands, it exposes the
 * live IRecognitionSequenceInfo and the sequence's logatomes. The sequence info's change
 * notifications let a view track playback and reactions.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Wizard
{
    public interface ITestRunningStep : IWizardStep<IRecognitionWizard>
    {
                        ICommand CancelCommand { get; }

                ICommand FinishCommand { get; }

                        IRecognitionSequenceInfo RecognitionSequenceInfo { get; }

                        IEnumerable<IRecognitionLogatome> SequenceLogatoms { get; }

    }
}
