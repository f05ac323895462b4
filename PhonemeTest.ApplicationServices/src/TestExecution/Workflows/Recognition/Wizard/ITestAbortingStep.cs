/*
 * Recognition wizard step for aborting a test. It exposes cancel and finish commands and the
 * sequence's IRecognitionLogatome items as an enumerable.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Wizard
{
    public interface ITestAbortingStep : IWizardStep<IRecognitionWizard>
    {
                        ICommand CancelCommand { get; }

        ICommand FinishCommand { get; }

                        IEnumerable<IRecognitionLogatome> SequenceLogatoms { get; }

    }
}
