/*
 * Recognition wizard step before training, with cancel and start-training commands, the sequence's
 * IRecognitionLogatome items and a separate UnknownLogatom. The three training steps expose
 * UnknownLogatom, while the four test steps do not.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Wizard
{
    public interface ITrainingReadyStep : IWizardStep<IRecognitionWizard>
    {
                        ICommand CancelCommand { get; }

                ICommand StartTrainingCommand { get; }

                        IRecognitionLogatome UnknownLogatom { get; }

                        IEnumerable<IRecognitionLogatome> SequenceLogatoms { get; }

    }
}
