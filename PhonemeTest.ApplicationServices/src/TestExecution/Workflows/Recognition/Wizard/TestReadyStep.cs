/*
 * Minor wizard step for the TestReady stage, grouped under the wizard's TestReadyStep major step.
 * It offers commands to cancel or to start the test, each passed straight to the engine, and lists
 * the test sequence's logatomes other than those of type A_a.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.ApplicationServices.General;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Engine;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Wizard
{
    public class TestReadyStep : MinorWizardStepBase<IRecognitionWizard, IRecognitionWizardControl, IRecognitionWorkflowEngine, RecognitionEngineStage>, ITestReadyStep
    {
        public TestReadyStep() : base(RecognitionEngineStage.TestReady)
        {
            CancelCommand = CreateIsActiveEnabledCommand<object>(Cancel);
            // Both commands come from CreateIsActiveEnabledCommand, which ties their enabled state
            // to whether this step is active.
            StartTestCommand = CreateIsActiveEnabledCommand<object>(StartTest);
        }

        public override IWizardStep<IRecognitionWizard> MajorStep { get { return Wizard.TestReadyStep; } }

        public ICommand CancelCommand { get; private set; }

        public ICommand StartTestCommand { get; private set; }
        
        public IEnumerable<Domain.Execution.Recognition.IRecognitionLogatome> SequenceLogatoms { get { return Wizard.SequenceInfo.Recognition.TestSequence.RecognitionLogatomes.Where((logatom) => logatom.LogatomeType != LogatomeType.A_a); } }

        private void Cancel(object parameter)
        {
            Engine.Cancel();
        }

        private void StartTest(object parameter)
        {
            // Engine.StartTest moves the workflow on; this step changes no state itself.
            Engine.StartTest();
        }
    }
}
