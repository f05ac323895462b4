/*
 * Major wizard step for the TestAborting stage that lets the user either cancel or finish the test
 * and shows the test sequence's logatomes. Both commands only pass the request to the engine and
 * are made through CreateIsActiveEnabledCommand, which ties them to this step being active.
 */
using System.Collections.Generic;
using System.Linq;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Engine;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;
using System.Windows.Input;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Wizard
{
    public class TestAbortingStep : MajorWizardStepBase<IRecognitionWizard, IRecognitionWizardControl,
                                                        IRecognitionWorkflowEngine, RecognitionEngineStage>, ITestAbortingStep
    {
        public TestAbortingStep() : base(RecognitionEngineStage.TestAborting)
        {
            CancelCommand = CreateIsActiveEnabledCommand<object>(Cancel);
            FinishCommand = CreateIsActiveEnabledCommand<object>(Finish);
        }

        public ICommand CancelCommand { get; private set; }
        public ICommand FinishCommand { get; private set; }

        /// <summary>
        /// Leaves out every logatome of type A_a; the query is deferred, so each enumeration reads
        /// the current test sequence again and yields nothing for an empty sequence.
        /// </summary>
        public IEnumerable<IRecognitionLogatome> SequenceLogatoms { get { return Wizard.SequenceInfo.Recognition.TestSequence.RecognitionLogatomes.Where((logatom) => logatom.LogatomeType != LogatomeType.A_a); } }

        private void Cancel(object parameter)
        {
            Engine.Cancel();
        }

        private void Finish(object parameter)
        {
            Engine.Finish();
        }
    }
}
