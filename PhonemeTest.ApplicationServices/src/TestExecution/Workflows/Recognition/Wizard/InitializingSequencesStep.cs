/*
 * Wizard step shown while the engine is at its InitializingSequences stage; it has no commands of
 * its own and reports the wizard's InitializingSequencesStep as the major step it belongs to.
 */
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Engine;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Wizard
{
    public class InitializingSequencesStep : MinorWizardStepBase<IRecognitionWizard, IRecognitionWizardControl, IRecognitionWorkflowEngine, RecognitionEngineStage>, IInitializingSequencesStep
    {
        public InitializingSequencesStep() : base(RecognitionEngineStage.InitializingSequences)
        {
        }

        public override IWizardStep<IRecognitionWizard> MajorStep { get { return Wizard.InitializingSequencesStep; } }
    }
}
