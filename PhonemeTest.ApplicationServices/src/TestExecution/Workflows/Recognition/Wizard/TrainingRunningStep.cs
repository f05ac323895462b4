/*
 * Wizard step for the stage while training runs, tied to RecognitionEngineStage.TrainingRunning.
 * It shows the training sequence split into the A_a entry and the other syllables, along with the
 * engine's live sequence info. Its commands cancel, switch to test readiness, or raise or lower
 * the speed. Each Update for the current stage refreshes RecognitionSequenceInfo and, if not
 * already listening, subscribes to Engine.SequenceStopped. While the step is active, the handler
 * unsubscribes and calls Engine.FinishSequence, so a later Update subscribes again.
 */
using System;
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
	public class TrainingRunningStep : MajorWizardStepBase<IRecognitionWizard, IRecognitionWizardControl, IRecognitionWorkflowEngine, RecognitionEngineStage>, ITrainingRunningStep
	{
		/// <summary>
		/// Guards against adding OnSequenceStopped twice when Update runs more than once for this
		/// stage; OnSequenceStopped clears it after unsubscribing.
		/// </summary>
		private bool _isListening;

		public TrainingRunningStep()
			: base(RecognitionEngineStage.TrainingRunning)
		{
			CancelCommand = CreateIsActiveEnabledCommand<object>(Cancel);
			SwitchToTestCommand = CreateIsActiveEnabledCommand<object>(SwitchToTest);
			IncreaseSpeedCommand = CreateIsActiveEnabledCommand<object>(IncreaseSpeed);
			DecreaseSpeedCommand = CreateIsActiveEnabledCommand<object>(DecreaseSpeed);
		}

		#region ITrainingRunningStep Members

		#region IWizardStep<IRecognitionWizard> Members
		#endregion

		public ICommand CancelCommand { get; private set; }

		public ICommand SwitchToTestCommand { get; private set; }

		public ICommand IncreaseSpeedCommand { get; private set; }

		public ICommand DecreaseSpeedCommand { get; private set; }

		public IRecognitionSequenceInfo RecognitionSequenceInfo { get { return Engine.SequenceInfo; } }

		public IRecognitionLogatome UnknownLogatom
		{
			// Null when no A_a entry exists; throws when the training sequence holds more
			// than one.
			get { return Wizard.SequenceInfo.Recognition.TrainingSequence.RecognitionLogatomes.SingleOrDefault(logatom => logatom.LogatomeType == LogatomeType.A_a); }
		}

		public IEnumerable<IRecognitionLogatome> SequenceLogatoms
		{
			get { return Wizard.SequenceInfo.Recognition.TrainingSequence.RecognitionLogatomes.Where(logatom => logatom.LogatomeType != LogatomeType.A_a); }
		}

		#endregion

		protected override void Update(bool isRepresentingCurrentStage)
		{
			base.Update(isRepresentingCurrentStage);

			if (!isRepresentingCurrentStage)
			{
				return;
			}

			Notify("RecognitionSequenceInfo");

			if (_isListening)
			{
				return;
			}

			Engine.SequenceStopped += OnSequenceStopped;
			_isListening = true;
		}

		private void Cancel(object parameter)
		{
			Engine.Cancel();
		}

		private void SwitchToTest(object parameter)
		{
			// Calls SwitchToTestReady, not StartTest as the completed and ready steps do.
			Engine.SwitchToTestReady();
		}

		private void IncreaseSpeed(object parameter)
		{
			Engine.IncreaseSpeed();
		}

		private void DecreaseSpeed(object parameter)
		{
			Engine.DecreaseSpeed();
		}

		private void OnSequenceStopped(object sender, EventArgs e)
		{
			// An event that arrives while the step is inactive is ignored and the subscription is
			// kept, so a later stop can still be handled.
			if (!IsActive)
			{
				return; // ignore event
			}

			// Unsubscribing comes first so that a SequenceStopped raised inside FinishSequence
			// does not re-enter this handler.
			Engine.SequenceStopped -= OnSequenceStopped;
			Engine.FinishSequence();
			_isListening = false;
		}
	}
}
