/*
 * Wizard step for the stage where the recognition sequences are ready, offering three commands
 * that each forward straight to the workflow engine: finish, start training or start test. The
 * base constructor binds the step to RecognitionEngineStage.SequencesReady. As a minor step, it
 * points MajorStep at the wizard's own SequencesReadyStep instance.
 */
using System.Windows.Input;

using Norlebex.Core.Presentation.Commands;

using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Engine;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Wizard
{
	public class SequencesReadyStep : MinorWizardStepBase<IRecognitionWizard, IRecognitionWizardControl, IRecognitionWorkflowEngine, RecognitionEngineStage>, ISequencesReadyStep
	{
		public SequencesReadyStep()
			: base(RecognitionEngineStage.SequencesReady)
		{
			// All three commands come from CreateIsActiveEnabledCommand, and each handler ignores
			// the parameter object it is given.
			FinishCommand = CreateIsActiveEnabledCommand<object>(Finish);
			StartTrainingCommand = CreateIsActiveEnabledCommand<object>(StartTraining);
			StartTestCommand = CreateIsActiveEnabledCommand<object>(StartTest);
		}

		public override IWizardStep<IRecognitionWizard> MajorStep { get { return Wizard.SequencesReadyStep; } }

		#region ISequencesReadyStep Members

		#region IWizardStep<IRecognitionWizard> Members
		#endregion

		public ICommand FinishCommand { get; private set; }

		public ICommand StartTrainingCommand { get; private set; }

		public ICommand StartTestCommand { get; private set; }

		#endregion

		private void Finish(object parameter)
		{
			Engine.Finish();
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
