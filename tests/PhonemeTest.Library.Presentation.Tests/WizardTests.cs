/*
 * Drives a three-stage wizard through a workflow engine on the current thread's dispatcher.
 * Scripted user actions are queued before Run, and the engine takes one per stage while the wizard
 * follows its stage changes. Check is a minor step whose major step is Details. The assertions
 * cover the sequence of shown steps, the active flags, the major-stage mapping and the state after
 * disposal. Services the run does not use are null proxies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Threading;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Threading;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.Library.Presentation.Workflows;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Xunit;

namespace PhonemeTest.Library.Presentation.Tests
{
    public enum Stage { Start, Details, Check }
    public enum UserAction { Next, Back, Finish }

    public class WizardTests
    {
        // The engine waits for each user action in a nested dispatcher frame, as in the program;
        // the actions are queued on the dispatcher as button presses would be (through the one
        // BeginInvoke overload Mono's WindowsBase implements; DispatcherAdapter's is not). The last one
        // cancels the wait, so a run that asks for more actions fails instead of waiting forever.
        [Fact]
        public void WizardStepsFollowTheEngineForwardAndBackUntilItFinishes()
        {
            var dispatcher = new DispatcherAdapter(Dispatcher.CurrentDispatcher);
            var context = new WorkflowWithBackgroundTaskContext(Null<IBackgroundTasksService>(), Null<IWorkflowRegistrationManagement>(), dispatcher);
            var engine = new Engine(context);
            var wizard = new Wizard().Initialize(engine);
            var shown = new List<object>();
            wizard.CurrentStepChanged += (s, e) => shown.Add(e.Data);
            // Starts at Start, a value the handler never writes, so the later assertion proves the
            // handler really ran at Check.
            var majorAtCheck = Stage.Start;
            engine.CurrentStageChanged += (s, e) => { if (engine.CurrentStage == Stage.Check) majorAtCheck = engine.WizardInfo.CurrentMajorStage; };

            // Next and Next lead from Start through Details to Check, Back and Back return to
            // Start, and Next and Next reach Check again, where Finish ends the run; the final
            // null cancels only if the engine asks once more.
            foreach (var action in new UserAction?[] { UserAction.Next, UserAction.Next, UserAction.Back, UserAction.Back, UserAction.Next, UserAction.Next, UserAction.Finish, null })
            {
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => engine.Press(action)));
            }

            using (wizard)
            {
                // The wizard already shows the start step before Run, and that step is absent from
                // shown because the event reports only changes.
                Assert.Same(wizard.StartStep, wizard.CurrentStep);
                Assert.Equal(ShutdownSupportedWorkflowResult.Successful, engine.Run());
                Assert.Equal(new object[] { wizard.DetailsStep, wizard.CheckStep, wizard.DetailsStep, wizard.StartStep, wizard.DetailsStep, wizard.CheckStep }, shown);
                Assert.Equal(new[] { false, false, true }, wizard.WizardSteps.Select(step => step.IsActive));
                Assert.Equal(2, wizard.CheckStep.MajorStepIndex);
                // While the engine is at Check, the major stage reads as Details through
                // GetMajorStageForStage.
                Assert.Equal(Stage.Details, majorAtCheck);
                // A step instance that was never added to this wizard cannot become the current
                // step.
                Assert.Throws<InvalidOperationException>(() => wizard.ChangeToStep(new Wizard.StartStepType()));
            }

            // Disposal clears the current step and deactivates every step.
            Assert.Null(wizard.CurrentStep);
            Assert.DoesNotContain(wizard.WizardSteps, step => step.IsActive);
        }

        /// <summary>
        /// Gives a transparent proxy whose every call returns null and does nothing, standing for
        /// services the test never really uses.
        /// </summary>
        static T Null<T>() { return (T)new NullProxy(typeof(T)).GetTransparentProxy(); }

        class NullProxy : RealProxy
        {
            public NullProxy(Type type) : base(type) {}
            public override IMessage Invoke(IMessage msg) { return new ReturnMessage(null, null, 0, null, (IMethodCallMessage)msg); }
        }

        public interface IWizardOfTest : IWizard<IWizardOfTest> {}
        public interface IWizardOfTestControl : IWizardControl<IWizardOfTest, Engine, Stage>, IWizardOfTest {}

        public class Wizard : WizardBase<IWizardOfTest, IWizardOfTestControl, Engine, Stage>, IWizardOfTestControl
        {
            public Wizard()
            {
                StartStep = AddWizardStep(new StartStepType());
                DetailsStep = AddWizardStep(new DetailsStepType());
                // The check step receives its major step as a delegate, here the details step.
                CheckStep = AddWizardStep(new CheckStepType(() => DetailsStep));
            }

            public StartStepType StartStep { get; private set; }
            public DetailsStepType DetailsStep { get; private set; }
            public CheckStepType CheckStep { get; private set; }

            public Wizard Initialize(Engine engine)
            {
                InitializeEngine(engine);
                return this;
            }

            public class StartStepType : MajorWizardStepBase<IWizardOfTest, IWizardOfTestControl, Engine, Stage> { public StartStepType() : base(Stage.Start) {} }
            public class DetailsStepType : MajorWizardStepBase<IWizardOfTest, IWizardOfTestControl, Engine, Stage> { public DetailsStepType() : base(Stage.Details) {} }
            public class CheckStepType : MinorWizardStepBase<IWizardOfTest, IWizardOfTestControl, Engine, Stage>
            {
                public CheckStepType(Func<IWizardStep<IWizardOfTest>> majorStep) : base(Stage.Check) { SetMajorStep(majorStep); }
            }
        }

        public class Engine : WizardWorkflowEngineBase<ShutdownSupportedWorkflowResult, Stage, UserAction>
        {
            /// <summary>
            /// Only Start and Details are major stages, matching GetMajorStageForStage, and the run
            /// begins at Start.
            /// </summary>
            public Engine(IWorkflowWithBackgroundTaskContext context) : base(Null<ILogService>(), context, new[] { Stage.Start, Stage.Details }, Stage.Start)
            {
                SetAsInitialized();
            }

            public void Press(UserAction? action) { if (action.HasValue) SetUserAction(action.Value); else CancelWaitForUserAction(); }

            protected override Stage GetMajorStageForStage(Stage stage) { return stage == Stage.Check ? Stage.Details : stage; }

            protected override ShutdownSupportedWorkflowResult RunInternal() { return RunEngine(); }

            /// <summary>
            /// The stage arithmetic follows the enum order Start, Details, Check, so Next from
            /// Details gives Details + 1 = Check. Finish outside Check, Next at Check and Back at
            /// Start all fall through to ThrowInvalidUserAction.
            /// </summary>
            protected override ProcessResult ProcessCurrentStage()
            {
                var action = WaitForUserAction();
                if (action == UserAction.Finish && CurrentStage == Stage.Check) return FinishWorkflow(ShutdownSupportedWorkflowResult.Successful);
                if (action == UserAction.Next && CurrentStage != Stage.Check) return MoveToStage(CurrentStage + 1);
                if (action == UserAction.Back && CurrentStage != Stage.Start) return MoveToStage(CurrentStage - 1);
                return ThrowInvalidUserAction(action);
            }
        }
    }
}
