/*
 * Four steps of the distinction test wizard, each tied to one DistinctionEngineStage through the
 * base constructor. Each step exposes ICommand properties for a view to bind. Each command handler
 * ignores its parameter and makes a single call on the shared Engine from the base class. The
 * engine, not the steps, decides what happens after continue, cancel, finish or start.
 */
using System.Windows.Input;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Engine;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Wizard
{
    /// <summary>
    /// Steps of the distinction test wizard
    /// </summary>
	public class NextSequenceStep : MajorWizardStepBase<IDistinctionWizard, IDistinctionWizardControl, IDistinctionWorkflowEngine, DistinctionEngineStage>, INextSequenceStep
	{
		/// <summary>
		/// Binds this step to the NextSequence stage. Both commands come from the base helper. They
		/// are assigned only here, because their setters are private.
		/// </summary>
		public NextSequenceStep()
			: base(DistinctionEngineStage.NextSequence)
		{
			ContinueCommand = CreateIsActiveEnabledCommand<object>(Continue);
			CancelCommand = CreateIsActiveEnabledCommand<object>(Cancel);
		}

		public ICommand ContinueCommand { get; private set; }
		public ICommand CancelCommand { get; private set; }

		/// <summary>
		/// Hands the decision to go on entirely to the engine, so the step keeps no state of its
		/// own.
		/// </summary>
		private void Continue(object parameter)
		{
			Engine.Continue();
		}

		private void Cancel(object parameter)
		{
			Engine.Cancel();
		}
	}

    /// <summary>
    /// Step of the distinction test wizard
    /// </summary>
	public class TestAbortingStep : MajorWizardStepBase<IDistinctionWizard, IDistinctionWizardControl, IDistinctionWorkflowEngine, DistinctionEngineStage>, ITestAbortingStep
	{
		/// <summary>
		/// The TestAborting stage offers two ways out, cancel or finish, and each is forwarded to
		/// the engine.
		/// </summary>
		public TestAbortingStep()
			: base(DistinctionEngineStage.TestAborting)
		{
			CancelCommand = CreateIsActiveEnabledCommand<object>(Cancel);
			FinishCommand = CreateIsActiveEnabledCommand<object>(Finish);
		}

		public ICommand CancelCommand { get; private set; }
		public ICommand FinishCommand { get; private set; }

		private void Cancel(object parameter)
		{
			Engine.Cancel();
		}

		private void Finish(object parameter)
		{
			Engine.Finish();
		}
	}

    /// <summary>
    /// Step of the distinction test wizard
    /// </summary>
	public class TestReadyStep : MajorWizardStepBase<IDistinctionWizard, IDistinctionWizardControl, IDistinctionWorkflowEngine, DistinctionEngineStage>, ITestReadyStep
	{
		public TestReadyStep()
			: base(DistinctionEngineStage.TestReady)
		{
			// CancelCommand is built directly with Command, unlike StartTestCommand, which goes
			// through the base helper.
			CancelCommand = new Command(Cancel);
			StartTestCommand = CreateIsActiveEnabledCommand<object>(StartTest);
		}

		public ICommand CancelCommand { get; private set; }
		public ICommand StartTestCommand { get; private set; }

		/// <summary>
		/// Reads the engine's SequenceInfo on every get, so a binding sees whatever sequence the
		/// engine currently holds.
		/// </summary>
		public IDistinctionSequenceInfo ActualSequenceInfo
		{
			get { return Engine.SequenceInfo; }
		}

		private void Cancel(object parameter)
		{
			Engine.Cancel();
		}

		private void StartTest(object parameter)
		{
			Engine.StartTest();
		}
	}

    /// <summary>
    /// Step of the distinction test wizard
    /// </summary>
	public class TrainingReadyStep : MajorWizardStepBase<IDistinctionWizard, IDistinctionWizardControl, IDistinctionWorkflowEngine, DistinctionEngineStage>, ITrainingReadyStep
	{
		public TrainingReadyStep()
			: base(DistinctionEngineStage.TrainingReady)
		{
			// This mirrors TestReadyStep: cancel uses a plain Command, while the start command
			// uses the base helper.
			CancelCommand = new Command(Cancel);
			StartTrainingCommand = CreateIsActiveEnabledCommand<object>(StartTraining);
		}

		public ICommand CancelCommand { get; private set; }
		public ICommand StartTrainingCommand { get; private set; }

		public IDistinctionSequenceInfo ActualSequenceInfo
		{
			get { return Engine.SequenceInfo; }
		}

		private void Cancel(object parameter)
		{
			Engine.Cancel();
		}

		/// <summary>
		/// Starting training is left to the engine, just as StartTest is in TestReadyStep.
		/// </summary>
		private void StartTraining(object parameter)
		{
			Engine.StartTraining();
		}
	}
}
