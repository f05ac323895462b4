/*
 * Recognition wizard step after training, offering commands to cancel, start training again or
 * start the test. It also exposes an UnknownLogatom item alongside the sequence's
 * IRecognitionLogatome items.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Wizard
{
    public interface ITrainingCompletedStep : IWizardStep<IRecognitionWizard>
    {
                        ICommand CancelCommand { get; }

                ICommand StartTrainingCommand { get; }

                ICommand StartTestCommand { get; }

                        IRecognitionLogatome UnknownLogatom { get; }

                        IEnumerable<IRecognitionLogatome> SequenceLogatoms { get; }

    }
}
