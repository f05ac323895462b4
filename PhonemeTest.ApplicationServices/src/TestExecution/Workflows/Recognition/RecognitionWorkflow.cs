/*
 * Runs the recognition test as a workflow engine that the user sees through a wizard on a test
 * screen. The constructor passes all services to the engine base and makes sequence initialization
 * the starting stage. Initialize then stores the training and short-test start flags, marks the
 * workflow initialized and returns the same instance. RunInternal builds the wizard around this
 * workflow, opens the recognition test screen for it and runs the engine inside both.
 */
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Engine;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition.Wizard;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;
using Norlebex.PhonemeTest.Library.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.ApplicationServices.General;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition
{
    public class RecognitionWorkflow : RecognitionWorkflowEngine
    {
        private readonly IWizardFactory _wizardFactory;
        private readonly ITestController _testController;

        /// <summary>
        /// The same test controller object goes to the base engine and is also kept here for
        /// opening the test screen; the engine always begins at the InitializingSequences stage.
        /// </summary>
        public RecognitionWorkflow(IRecognitionFactory recognitionFactory, ISessionManagementService sessionManagementService, IRecognitionSequenceControllerService sequenceController, [LogServiceName] ILogService logService, IWorkflowWithBackgroundTaskContext engineContext, IWizardFactory wizardFactory, ITestControllerManagement testController, ISessionTemplateConfigurationSelectionService sessionTemplateConfigurationSelectionService, IGlobalSettings globalSettings, IApplicationExitService applicationExitService, IAnalyticsSessionManager analyticsSessionManager)
            : base(recognitionFactory, sessionManagementService, sequenceController, logService, engineContext, testController, RecognitionEngineStage.InitializingSequences, sessionTemplateConfigurationSelectionService, globalSettings, applicationExitService, analyticsSessionManager)
        {
            _wizardFactory = Guard.ArgumentNotNull(wizardFactory, nameof(wizardFactory));
            _testController = Guard.ArgumentNotNull(testController, nameof(testController));
        }

        /// <summary>Initializes the new workflow for first or repeated use.</summary>
        public RecognitionWorkflow Initialize(bool startInTrainingMode, bool startInShortTestMode)
        {
            // Both start flags are set before the workflow is marked initialized, so they are
            // already in place once it counts as ready.
            StartInTrainingMode = startInTrainingMode;
            StartInShortTestMode = startInShortTestMode;

            // Avoid threading problems
            base.SetAsInitialized();

            // Returning this lets a caller create the workflow and call Initialize in one
            // expression.
            return this;
        }
        
        /// <summary>Overridden to run the workflow.</summary>
        protected override ShutdownSupportedWorkflowResult RunInternal()
        {
            // The nested using blocks dispose the test screen first and then the wizard once
            // RunEngine returns or throws, so the screen never outlives the wizard it shows.
            using (var wizard = _wizardFactory.CreateWizard<RecognitionWizard>().Initialize(this))
            using (_testController.CreateTestScreen(ViewType.Recognition, wizard))
            {
                return RunEngine();
            }
        }
    }
}
