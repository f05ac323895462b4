/*
 * Wizard step for the stage while the recognition test runs, tied to
 * RecognitionEngineStage.TestRunning. When Update reports this stage as current, it refreshes the
 * bound sequence info and subscribes to the engine's SequenceStopped event if not already
 * listening. The handler unsubscribes and calls Engine.FinishSequence, so the next Update
 * subscribes again. Cancel and Finish forward to the engine, and Finish acts only once the short
 * test is completed.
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
	public class TestRunningStep : MajorWizardStepBase<IRecognitionWizard, IRecognitionWizardControl, IRecognitionWorkflowEngine, RecognitionEngineStage>, ITestRunningStep
	{
		/// <summary>
		/// True between subscribing to Engine.SequenceStopped in Update and unsubscribing in
		/// OnSequenceStopped; it keeps repeated Update calls from adding the handler twice.
		/// </summary>
		private bool _isListening;

		public TestRunningStep()
			: base(RecognitionEngineStage.TestRunning)
		{
			CancelCommand = CreateIsActiveEnabledCommand<object>(Cancel);
			FinishCommand = CreateIsActiveEnabledCommand<object>(Finish);
		}

		#region ITestRunningStep Members

		#region IWizardStep<IRecognitionWizard> Members
		#endregion

		public ICommand CancelCommand { get; private set; }

		public ICommand FinishCommand { get; private set; }

		/// <summary>
		/// Read from Engine.SequenceInfo, while SequenceLogatoms reads Wizard.SequenceInfo.
		/// </summary>
		public IRecognitionSequenceInfo RecognitionSequenceInfo { get { return Engine.SequenceInfo; } }

		public IEnumerable<IRecognitionLogatome> SequenceLogatoms
		{
			get { return Wizard.SequenceInfo.Recognition.TestSequence.RecognitionLogatomes.Where(logatom => logatom.LogatomeType != LogatomeType.A_a); }
		}

		#endregion

		protected override void Update(bool isRepresentingCurrentStage)
		{
			base.Update(isRepresentingCurrentStage);

			if (!isRepresentingCurrentStage)
			{
				return;
			}

			// The name is passed as a string, so it has to be changed by hand if the
			// RecognitionSequenceInfo property is renamed.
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

		private void Finish(object parameter)
		{
			// only to be used in short test
			if (Wizard.IsShortTestCompleted)
			{
				Engine.Finish();
			}
		}

		private void OnSequenceStopped(object sender, EventArgs e)
		{
			// An event that arrives while the step is inactive is dropped, but the handler stays
			// subscribed and can still act on a later stop.
			if (!IsActive)
			{
				return; // ignore event
			}

			// Unsubscribing before FinishSequence keeps a SequenceStopped raised during that call
			// from reaching this handler again; clearing the flag afterwards lets the next Update
			// subscribe anew.
			Engine.SequenceStopped -= OnSequenceStopped;
			Engine.FinishSequence();
			_isListening = false;
		}
	}
}
