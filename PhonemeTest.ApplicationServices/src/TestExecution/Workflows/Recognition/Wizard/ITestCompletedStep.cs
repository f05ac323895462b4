/*
 * Recognition wizard step after a test, exposing only a cancel command and the sequence's
 * IRecognitionLogatome items. Unlike the aborting step, it has no finish command.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Wizard
{
    public interface ITestCompletedStep : IWizardStep<IRecognitionWizard>
    {
                        ICommand CancelCommand { get; }

                        IEnumerable<IRecognitionLogatome> SequenceLogatoms { get; }

    }
}
