/*
 * Recognition wizard step active during training. It combines cancel, switch-to-test and speed
 * commands with the live IRecognitionSequenceInfo, the UnknownLogatom and the sequence's items.
 * Its speed commands are plain ICommand, while the wizard's own IncreaseSpeedCommand and
 * DecreaseSpeedCommand are typed by IRecognitionSequenceInfo.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Wizard
{
    public interface ITrainingRunningStep : IWizardStep<IRecognitionWizard>
    {
                        ICommand CancelCommand { get; }

                ICommand SwitchToTestCommand { get; }

                ICommand IncreaseSpeedCommand { get; }

                ICommand DecreaseSpeedCommand { get; }

                        IRecognitionSequenceInfo RecognitionSequenceInfo { get; }

                        IRecognitionLogatome UnknownLogatom { get; }

                        IEnumerable<IRecognitionLogatome> SequenceLogatoms { get; }

    }
}
