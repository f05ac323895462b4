/*
 * Wizard step for the stage after training has completed, tied to
 * RecognitionEngineStage.TrainingCompleted. It splits the training sequence in two: the single A_a
 * entry appears as UnknownLogatom and the remaining entries as SequenceLogatoms. Three commands
 * forward to the engine to cancel, train again or start the test.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using Norlebex.Core.Presentation.Commands;

using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Engine;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Wizard
{
	public class TrainingCompletedStep : MajorWizardStepBase<IRecognitionWizard, IRecognitionWizardControl, IRecognitionWorkflowEngine, RecognitionEngineStage>, ITrainingCompletedStep
	{
		public TrainingCompletedStep()
			: base(RecognitionEngineStage.TrainingCompleted)
		{
			// Each command comes from CreateIsActiveEnabledCommand, and its handler ignores the
			// parameter.
			CancelCommand = CreateIsActiveEnabledCommand<object>(Cancel);
			StartTrainingCommand = CreateIsActiveEnabledCommand<object>(StartTraining);
			StartTestCommand = CreateIsActiveEnabledCommand<object>(StartTest);
		}

		#region ITrainingCompletedStep Members

		#region IWizardStep<IRecognitionWizard> Members

		/// <summary>
		/// Overridden even though this is a major step, so MajorStep resolves to the wizard's own
		/// TrainingCompletedStep instance.
		/// </summary>
		public override IWizardStep<IRecognitionWizard> MajorStep { get { return Wizard.TrainingCompletedStep; } }

		#endregion

		public ICommand CancelCommand { get; private set; }

		public ICommand StartTrainingCommand { get; private set; }

		public ICommand StartTestCommand { get; private set; }

		/// <summary>
		/// Evaluated anew on each get, so a view that reads it repeatedly rescans the training
		/// sequence each time.
		/// </summary>
		public IRecognitionLogatome UnknownLogatom
		{
			// SingleOrDefault gives null when the training sequence has no A_a entry and
			// throws when it has more than one.
			get { return Wizard.SequenceInfo.Recognition.TrainingSequence.RecognitionLogatomes.SingleOrDefault(logatom => logatom.LogatomeType == LogatomeType.A_a); }
		}

		public IEnumerable<IRecognitionLogatome> SequenceLogatoms
		{
			// Lists the training syllables without the A_a entry, which UnknownLogatom
			// exposes separately.
			get { return Wizard.SequenceInfo.Recognition.TrainingSequence.RecognitionLogatomes.Where(logatom => logatom.LogatomeType != LogatomeType.A_a); }
		}

		#endregion

		private void Cancel(object parameter)
		{
			Engine.Cancel();
		}

		private void StartTraining(object parameter)
		{
			Engine.StartTraining();
		}

		private void StartTest(object parameter)
		{
			Engine.StartTest();
		}
	}
}
