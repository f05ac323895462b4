/*
 * Session workflow that starts its inherited engine at the DetectionOverview stage and supplies
 * the screens the engine asks for. Construction passes every service to the base engine and keeps
 * only the session controller. Initialize marks the workflow ready to run. The three overrides
 * forward to the controller, and the overview screen receives this workflow as its argument.
 */
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.Domain.Execution.Distinction;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;
using Norlebex.PhonemeTest.Library.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session
{
    public class SessionWorkflow : SessionWorkflowEngine
    {
        #region Private Fields

        private readonly ISessionController _sessionController;

        #endregion

        #region Constructors

        public SessionWorkflow(ILogService logService,
            ISessionManagementService sessionManagementService,
            ITestResultsService testResultsService,
            IRecognitionFactory recognitionFactory,
            IDistinctionFactory distinctionFactory,
            IWorkflowWithBackgroundTaskContext engineContext,
            ISessionController sessionController,
            IWorkflowFactory workflowFactory,
            IGlobalSettings globalSettings,
            IViewsController viewsController,
            IAnalyticsSessionManager analyticsSessionManager)
            : base(logService, sessionManagementService, testResultsService, recognitionFactory, distinctionFactory, engineContext, SessionEngineStage.DetectionOverview, workflowFactory, globalSettings, viewsController, analyticsSessionManager)
        {
            // The controller is the only dependency kept here; all screen display in this class
            // goes through it.
            _sessionController = Guard.ArgumentNotNull(sessionController, "sessionController");
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Marks the base as initialized and returns this for chaining; unlike
        /// EditConfigurationWorkflow it takes no arguments.
        /// </summary>
        public SessionWorkflow Initialize()
        {
            base.SetAsInitialized();
            return this;
        }

        #endregion

        #region Protected Methods

        protected override void ShowOverviewStage()
        {
            // Passes this instance, so the overview screen gets the workflow and its inherited
            // engine members rather than the controller alone.
            _sessionController.ShowOverviewScreen(this);
        }

        protected override void ShowSessionManagement()
        {
            _sessionController.ShowSessionManagement();
        }

        protected override void ShowSessionResults()
        {
            _sessionController.ShowSessionResults();
        }

        #endregion
    }
}
