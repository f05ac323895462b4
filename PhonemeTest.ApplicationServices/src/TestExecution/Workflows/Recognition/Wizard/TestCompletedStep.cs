/*
 * Wizard step for the stage after the recognition test has completed, tied to
 * RecognitionEngineStage.TestCompleted. It lists the test sequence's syllables for display and
 * offers a single cancel command that hands control back through Engine.Cancel.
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
	public class TestCompletedStep : MajorWizardStepBase<IRecognitionWizard, IRecognitionWizardControl, IRecognitionWorkflowEngine, RecognitionEngineStage>, ITestCompletedStep
	{
		public TestCompletedStep()
			: base(RecognitionEngineStage.TestCompleted)
		{
			// Built through CreateIsActiveEnabledCommand; the Cancel handler ignores the command
			// parameter.
			CancelCommand = CreateIsActiveEnabledCommand<object>(Cancel);
		}

		#region ITestCompletedStep Members

		#region IWizardStep<IRecognitionWizard> Members
		#endregion

		public ICommand CancelCommand { get; private set; }

		/// <summary>
		/// Where is deferred, so each enumeration reads Wizard.SequenceInfo afresh and reflects the
		/// current test sequence.
		/// </summary>
		public IEnumerable<IRecognitionLogatome> SequenceLogatoms
		{
			// Entries of type A_a are left out, so only real syllables of the test sequence
			// are listed.
			get { return Wizard.SequenceInfo.Recognition.TestSequence.RecognitionLogatomes.Where(logatom => logatom.LogatomeType != LogatomeType.A_a); }
		}

		#endregion

		private void Cancel(object parameter)
		{
			Engine.Cancel();
		}
	}
}
