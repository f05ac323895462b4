/*
 * Minor wizard step for the TrainingReady stage, grouped under the wizard's TrainingReadyStep
 * major step, with commands that pass cancel and start-training requests straight to the engine.
 * It splits the training sequence's logatomes in two: the A_a logatome is exposed on its own and
 * all others as a list.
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
    public class TrainingReadyStep : MinorWizardStepBase<IRecognitionWizard, IRecognitionWizardControl, IRecognitionWorkflowEngine, RecognitionEngineStage>, ITrainingReadyStep
    {
        public TrainingReadyStep() : base(RecognitionEngineStage.TrainingReady)
        {
            CancelCommand = CreateIsActiveEnabledCommand<object>(Cancel);
            StartTrainingCommand = CreateIsActiveEnabledCommand<object>(StartTraining);
        }

        public override IWizardStep<IRecognitionWizard> MajorStep { get { return Wizard.TrainingReadyStep; } }

        public ICommand CancelCommand { get; private set; }

        public ICommand StartTrainingCommand { get; private set; }

        /// <summary>
        /// SingleOrDefault returns null when the training sequence holds no A_a logatome and throws
        /// InvalidOperationException if it holds more than one.
        /// </summary>
        public IRecognitionLogatome UnknownLogatom { get { return Wizard.SequenceInfo.Recognition.TrainingSequence.RecognitionLogatomes.SingleOrDefault((logatom) => logatom.LogatomeType == LogatomeType.A_a); } }

        /// <summary>
        /// Uses the opposite condition of UnknownLogatom, so the two properties together cover
        /// every logatome of the training sequence exactly once.
        /// </summary>
        public IEnumerable<Domain.Execution.Recognition.IRecognitionLogatome> SequenceLogatoms { get { return Wizard.SequenceInfo.Recognition.TrainingSequence.RecognitionLogatomes.Where((logatom) => logatom.LogatomeType != LogatomeType.A_a); } }

        private void Cancel(object parameter)
        {
            Engine.Cancel();
        }

        private void StartTraining(object parameter)
        {
            Engine.StartTraining();
        }
    }
}
