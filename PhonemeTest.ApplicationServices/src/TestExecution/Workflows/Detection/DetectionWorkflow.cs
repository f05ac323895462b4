/*
 * Runs a detection test as a workflow whose engine logic lives in the base class, starting at the
 * stage that initializes start volumes. A caller first sets the mode through Initialize. Running
 * the workflow then builds a detection wizard bound to this workflow, opens a test screen showing
 * it, and hands control to the base engine loop. The wizard and the screen exist only while the
 * engine runs and are disposed when it returns.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection
{
    using Core;
    using Core.Logging;
    using Domain.Execution.Detection;
    using Engine;
    using General;
    using Library.Presentation.Workflows;
    using Library.Presentation.Workflows.Wizards;
    using ApplicationServices.Session;
    using Analytics;
    using Views;
    using Wizard;

    /// <summary>
    /// Concrete workflow class for detection
    /// </summary>
    public class DetectionWorkflow : DetectionWorkflowEngine
    {
        private readonly IWizardFactory _wizardFactory;
        private readonly ITestController _testController;

        public DetectionWorkflow(IDetectionFactory detectionFactory, ISessionManagementService sessionManagementService, IDetectionSequenceControllerService sequenceController, [LogServiceName] ILogService logService, 
            IWorkflowWithBackgroundTaskContext engineContext, IWizardFactory wizardFactory, ITestControllerManagement testController, ISessionTemplateConfigurationSelectionService sessionTemplateConfigurationSelectionService,
            IViewsController viewsController, IApplicationExitService applicationExitService, IAnalyticsSessionManager analyticsSessionManager)
            : base(detectionFactory, sessionManagementService, sequenceController, logService, engineContext, testController, DetectionEngineStage.InitializingStartVolumes, sessionTemplateConfigurationSelectionService, viewsController, applicationExitService, analyticsSessionManager)
        {
            // Both dependencies are checked here because RunInternal uses them without further
            // null checks.
            _wizardFactory = Guard.ArgumentNotNull(wizardFactory, "wizardFactory");
            _testController = Guard.ArgumentNotNull(testController, "testController");
        }

        /// <summary>
        /// Initializes the engine and returns engine instance
        /// </summary>
        /// <param name="startInSelfTestMode">Flag indicating whether start is on self test or in regular detection mode</param>
        /// <returns>initialized engine instance</returns>
        public DetectionWorkflow Initialize(bool startInSelfTestMode)
        {
            // RunInternal reads this later to pick the view, so it must be set before the workflow
            // runs.
            StartInSelfTestMode = startInSelfTestMode;

            SetAsInitialized();

            // Returning the same instance lets construction, initialization and running be chained
            // in one expression.
            return this;
        }

        protected override ShutdownSupportedWorkflowResult RunInternal()
        {
            using (var wizard = _wizardFactory.CreateWizard<DetectionWizard>().Initialize(this))
            {
                // Self test mode gets the plain detection view, while regular detection gets the
                // professional view.
                var viewType = StartInSelfTestMode ? ViewType.Detection : ViewType.DetectionProfessional;

                // The using blocks unwind inner first, so the screen is disposed before the wizard
                // when RunEngine returns or throws.
                using (_testController.CreateTestScreen<IDetectionWizard>(viewType, wizard))
                {
                    // The engine's result becomes the workflow result unchanged.
                    return RunEngine();
                }
            }
        }
    }
}
