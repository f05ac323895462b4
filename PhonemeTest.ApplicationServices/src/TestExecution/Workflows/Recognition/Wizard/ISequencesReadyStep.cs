/*
 * Recognition wizard step that exposes three commands: finish, start training, or start the test.
 */
using System.Windows.Input;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Wizard
{
    public interface ISequencesReadyStep : IWizardStep<IRecognitionWizard>
    {
                ICommand FinishCommand { get; }

        ICommand StartTrainingCommand { get; }

        ICommand StartTestCommand { get; }

    }
}
