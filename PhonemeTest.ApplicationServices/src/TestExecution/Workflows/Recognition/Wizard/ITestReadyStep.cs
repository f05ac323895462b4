/*
 * Recognition wizard step before a test starts, pairing cancel and start-test commands with the
 * sequence's IRecognitionLogatome items.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Wizard
{
    public interface ITestReadyStep : IWizardStep<IRecognitionWizard>
    {
                        ICommand CancelCommand { get; }

                ICommand StartTestCommand { get; }

                        IEnumerable<IRecognitionLogatome> SequenceLogatoms { get; }

    }
}
