/*
 * Decides whether the application may shut down and, when it may, runs the exit workflow and then
 * ends the analytics session. Both public close methods share one private Close. It refuses while
 * a test session with calibrated sound or result printing is active, and lets a pending forced
 * close through. It also blocks a second call while an exit workflow is in flight, and asks the
 * newest running shutdown-capable workflow to stop before closing goes on. Close requests start
 * through the hosting environment, either from the command or from InitiateForcedClose. The
 * exit-info object shows observers whether the exit workflow is running.
 */
using System;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Commands;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;
using Norlebex.PhonemeTest.ApplicationServices.General.Internal;
using Norlebex.PhonemeTest.ApplicationServices.General.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure.Hosting;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using System.Windows.Input;
using Norlebex.PhonemeTest.ApplicationServices.Common;
using System.Linq;

namespace Norlebex.PhonemeTest.ApplicationServices.General
{
    internal class ApplicationExitService : IApplicationExitService, IApplicationExit, IApplicationExitServiceInternal
    {
        private readonly ILogService _logService;
        private readonly IHostingEnvironment _hostingEnvironment;
        private readonly IWorkflowFactory _workflowFactory;
        private readonly IViewsController _viewsController;
        private readonly IWorkflowRegistrationService _workflowRegistrationService;
        private readonly IAnalyticsSessionManager _analyticsSessionManager;
        /// <summary>
        /// Created once and exposed through ApplicationExitInfo; its flag is true only while Close
        /// runs the exit workflow.
        /// </summary>
        private readonly ApplicationExitInfo _applicationExitInfo = new ApplicationExitInfo();
        /// <summary>
        /// Non-null only while Close runs the exit workflow; a nested Close call that sees it set
        /// returns false instead of starting a second one.
        /// </summary>
        private ApplicationExitWorkflow _applicationExitWorkflow;
        /// <summary>
        /// Set by InitiateForcedClose and never cleared, so every later Close that passes the
        /// active-test check returns true without running the exit workflow.
        /// </summary>
        private bool _forcedCloseInitiated;

        public ApplicationExitService(
            [LogServiceName] ILogService logService,
            IHostingEnvironment hostingEnvironment,
            IWorkflowFactory workflowFactory,
            IViewsController viewsController,
            IWorkflowRegistrationService workflowRegistrationService,
            IAnalyticsSessionManager analyticsSessionManager)
        {
            _logService = Guard.ArgumentNotNull(logService, "logService");
            _hostingEnvironment = Guard.ArgumentNotNull(hostingEnvironment, "hostingEnvironment");
            _workflowFactory = Guard.ArgumentNotNull(workflowFactory, "workflowFactory");
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            _workflowRegistrationService = Guard.ArgumentNotNull(workflowRegistrationService, "workflowRegistrationService");
            _analyticsSessionManager = Guard.ArgumentNotNull(analyticsSessionManager, "analyticsSessionManager");

            // The command parameter is ignored; executing the command only sends a close request
            // to the hosting environment.
            InitiateCloseWorkflowCommand = new Command(InitiateClose);
        }

        /// <summary>
        /// Runs the full check, including the running-workflow check; the analytics session is
        /// ended only when closing is allowed, so a refused close leaves it open.
        /// </summary>
        public bool Close()
        {
            bool closeAllowed = Close(true);
            if (closeAllowed)
            {
                _analyticsSessionManager.ApplicationEnded();
            }
            return closeAllowed;
        }

        public IApplicationExitInfo ApplicationExitInfo
        {
            get { return _applicationExitInfo; }
        }

        public ICommand InitiateCloseWorkflowCommand { get; private set; }

        /// <summary>
        /// The flag is set before the request so that a Close made after it takes the forced path;
        /// an active test or print still blocks it.
        /// </summary>
        public void InitiateForcedClose()
        {
            _logService.Info("Trigger a forced close.");

            _forcedCloseInitiated = true;
            InitiateClose(null);
        }

        public event EventHandler StartingCloseApplicationWorkflow;

        public event EventHandler CloseApplicationWorkflowFinished;

        /// <summary>
        /// Same as Close but passes false, so running workflows neither block closing nor are asked
        /// to shut down; analytics is ended only when closing is allowed.
        /// </summary>
        public bool CloseFromOtherCloseWorkflow()
        {
            bool closeAllowed = Close(false);
            if (closeAllowed)
            {
                _analyticsSessionManager.ApplicationEnded();
            }
            return closeAllowed;
        }

        private bool Close(bool ensureNoOtherWorkflowIsRunning)
        {
            _logService.Debug("Application shutdown request received");

            // Checked before the forced-close flag, so even a forced close cannot end a running
            // session with calibrated sound, or a print. Example: an active session with sound off
            // and no printing passes this check.
            if ((_viewsController.IsRunningSessionActive && _viewsController.IsCalibratedSoundActive) || _viewsController.IsPrintResultsActive)
            {
                _logService.Debug("Running test active => Don't allow application to get shutdown.");

                // Release execution to let UI process system commands.
                StartingCloseApplicationWorkflow.Notify(this, EventArgs.Empty);

                // Do not allow program shutdown. 
                return false;
            }

            if (_forcedCloseInitiated)
            {
                _logService.Debug("Forced close pending => Allow application to get shutdown.");
                return true;
            }

            // Release execution to let UI process system commands.
            StartingCloseApplicationWorkflow.Notify(this, EventArgs.Empty);

            // Guards against re-entry: a Close call made while the exit workflow is still running
            // returns false here.
            if (_applicationExitWorkflow != null)
            {
                _logService.Debug("Close workflow still running, Closing cannot proceed.");
                return false;
            }

            if (ensureNoOtherWorkflowIsRunning)
            {
                // Only the most recently listed running workflow (Last) is asked to shut down; if
                // it does not implement IShutdownSupportedWorkflow, closing goes on as if none
                // were running.
                if (_workflowRegistrationService.WorkflowRegistrationInfo.RunningWorkflowsCount > 0)
                {
                    var currentRunningWorkflow = _workflowRegistrationService.GetRunningWorkflows().Last() as IShutdownSupportedWorkflow;
                    if (currentRunningWorkflow != null)
                    {
                        // Returns false once shutdown is requested, so a new close request is
                        // needed after that workflow has ended.
                        currentRunningWorkflow.TryShutdownWorkflow();
                        _logService.Debug("Shutdown running workflow initiated, Closing cannot yet proceed.");
                        return false;
                    }
                }
            }

            _logService.Debug("Run workflow to close application.");
            _applicationExitWorkflow = _workflowFactory.CreateWorkflow<ApplicationExitWorkflow>();
            try
            {
                // Set before the using block; the DelegateDisposable resets the flag to false on
                // every exit from the block, including returns and exceptions.
                _applicationExitInfo.Update(true);
                using (new DelegateDisposable(() => _applicationExitInfo.Update(false)))
                {
                    StartingCloseApplicationWorkflow.Notify(this, EventArgs.Empty);
                    // With false the workflow asks for no confirmation and, as
                    // ApplicationExitWorkflow shows, returns Successful.
                    WorkflowResult result = _applicationExitWorkflow.Initialize(false).Run();
                    switch (result)
                    {
                        case WorkflowResult.Successful: // Close application
                            _logService.Debug("Close workflow has been finished. Closing can proceed.");
                            // Listeners are notified while IsCloseProcedureRunning is still true,
                            // because the using block has not ended yet.
                            CloseApplicationWorkflowFinished.Notify(this, EventArgs.Empty);
                            return true;

                        case WorkflowResult.Canceled: // Do not close application
                        default:
                            _logService.Debug("Close workflow has been canceled. Closing cannot proceed.");
                            return false;
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions from updating the exit info, from the notifications or from the
                // workflow run land here, and the user sees the exception workflow before the
                // outcome is decided.
                _logService.Fatal("Could not run close application workflow. Force execute of exception handling workflow");
                try
                {
                    WorkflowResult result = _workflowFactory
                        .CreateWorkflow<ExceptionHandlingWorkflow>()
                        .Initialize(exception)
                        .Run();

                    // Canceled keeps the application running; any other result falls through to
                    // returning true.
                    if (result == WorkflowResult.Canceled)
                    {
                        // The user wants to continue the present workflow by clicking on Continue 
                        // in the ExceptionHandlingWorkFlow
                        _logService.Fatal("User wants to continue. Abort closing procedure.");
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    // If even the exception workflow fails, closing goes ahead so the application
                    // does not stay open in a failed state.
                    _logService.Fatal("Running of handle exception workflow failed. Close Application.", ex);

                    // Fallback: Could not even run exception handling workflow, close application
                    return true;
                }

                // Fallback: After exception handling workflow Ok, close application
                return true;
            }
            finally
            {
                // Cleared on every path, including exceptions, so a later close request is not
                // blocked by the re-entry check.
                _applicationExitWorkflow = null;
            }
        }

        /// <summary>
        /// Closes nothing itself; it only forwards a close request to the hosting environment.
        /// </summary>
        private void InitiateClose(object parameter)
        {
            _logService.Debug("Initate application close procedure by sending close request.");
            _hostingEnvironment.RequestClose();
        }
    }
}
