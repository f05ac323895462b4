/*
 * Runs the distinction test as a workflow. Construction hands the shared services to the engine
 * with InitializingSequences as the first stage. Initialize records the training-mode and
 * high-frequency flags and marks the workflow initialized. RunInternal keeps a distinction wizard
 * on a test screen for as long as the engine runs.
 */
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;
using Norlebex.PhonemeTest.ApplicationServices.General;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Engine;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Wizard;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.Library.Presentation.Workflows;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.Domain.Execution.Distinction;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.Common;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction
{
    public class DistinctionWorkflow : DistinctionWorkflowEngine
    {
        /// <summary>
        /// NOTE: Services providing a workflow are not released.
        /// </summary>
        private readonly IWizardFactory _wizardFactory;
        /// <summary>
        /// The base engine keeps its copy of the test controller private, so this class holds the
        /// same instance to create the test screen.
        /// </summary>
        private readonly ITestController _testController;

        public DistinctionWorkflow(
            IDistinctionFactory distinctionFactory,
            ISessionManagementService sessionManagementService,
            IDistinctionSequenceControllerService sequenceController,
            [LogServiceName] ILogService logService,
            IWorkflowWithBackgroundTaskContext engineContext,
            IWizardFactory wizardFactory,
            ITestControllerManagement testController,
            ISessionTemplateConfigurationSelectionService sessionTemplateConfigurationSelectionService,
            IGlobalSettings globalSettings,
            ITestResultsService testResultsService,
            IApplicationExitService applicationExitService,
            IAnalyticsSessionManager analyticsSessionManager)
            : base(
                distinctionFactory,
                sessionManagementService,
                sequenceController,
                logService,
                engineContext,
                testController,
                DistinctionEngineStage.InitializingSequences,
                sessionTemplateConfigurationSelectionService,
                globalSettings,
                testResultsService,
                applicationExitService,
                analyticsSessionManager)
        {
            _wizardFactory = Guard.ArgumentNotNull(wizardFactory, "wizardFactory");
            _testController = Guard.ArgumentNotNull(testController, "testController");
        }

        /// <summary>
        /// Returns this instance so the call can be chained after creation. Both flags are set
        /// before the engine runs, because StartInTrainingMode is read when sequences are
        /// initialized and IsHighFreqSequence each time a sequence is picked and timed.
        /// </summary>
        public DistinctionWorkflow Initialize(bool startInTrainingMode, bool isHighFreqSequence)
        {
            StartInTrainingMode = startInTrainingMode;
            IsHighFreqSequence = isHighFreqSequence;

            SetAsInitialized();

            return this;
        }

        protected override ShutdownSupportedWorkflowResult RunInternal()
        {
            // The wizard is initialized with this workflow and shown on the screen. When RunEngine
            // returns or throws, the nested using blocks dispose the test screen first and then
            // the wizard.
            using (var wizard = _wizardFactory.CreateWizard<DistinctionWizard>().Initialize(this))
            {
                using (_testController.CreateTestScreen<IDistinctionWizard>(ViewType.Distinction, wizard))
                {
                    return RunEngine();
                }
            }
        }
    }
}
