/*
 * Derives one application state from the last running workflow and publishes it to listeners. On
 * each update from the workflow registration service, the service takes the last entry of the
 * running workflows. It maps that workflow's exact type to a detection, distinction or recognition
 * state, or else to Idle. SettingsUpdated is raised only when the stored state changes.
 * ApplicationStateSettings holds the value, starts as Idle and raises PropertyChanged for it. The
 * tablet connection properties are plain values that this class only stores.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Norlebex.Core;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Common;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
    public class ApplicationStateService : IApplicationStateService
    {
        private readonly IWorkflowRegistrationService _workflowRegistrationService;
        private readonly ApplicationStateSettings _settings;

        #region ctors

        public ApplicationStateService(IWorkflowRegistrationService workflowRegistrationService)
        {
            _workflowRegistrationService = workflowRegistrationService.ArgumentNotNull("workflowRegistrationService");
            _workflowRegistrationService.WorkflowRegistrationInfoUpdated += WorkflowRegistrationServiceOnWorkflowRegistrationInfoUpdated;

            _settings = new ApplicationStateSettings();
        }

        #endregion

        #region handlers/trigger

        private void WorkflowRegistrationServiceOnWorkflowRegistrationInfoUpdated(object sender, EventArgs eventArgs)
        {
            // The last entry of the running list decides the state, and an empty list gives null,
            // which maps to Idle.
            var runningWorkflow = _workflowRegistrationService.GetRunningWorkflows().LastOrDefault();
            ApplicationState applicationState = GetApplicationStateForRunningWorkflow(runningWorkflow);

            // Update reports whether the state changed, so repeated updates with the same state
            // raise no event.
            if (_settings.Update(applicationState))
            {
                SettingsUpdated.Notify(this, EventArgs.Empty);
            }
        }

        private ApplicationState GetApplicationStateForRunningWorkflow(IWorkflow runningWorkflow)
        {
            if (runningWorkflow == null) return ApplicationState.Idle;

            // The comparison is by exact type, so a subclass of any of these workflows does not
            // match and falls through to Idle.
            if (runningWorkflow.GetType() == typeof(DetectionWorkflow))
            {
                return ApplicationState.DetectionTestRunning;
            }

            if (runningWorkflow.GetType() == typeof(DistinctionWorkflow))
            {
                return ApplicationState.DistinctionTestRunning;
            }

            if (runningWorkflow.GetType() == typeof(RecognitionWorkflow))
            {
                return ApplicationState.RecognitionTestRunning;
            }

            return ApplicationState.Idle;
        }

        #endregion

        #region Implementation of ISettingsService<out IApplicationStateSettings>

        public IApplicationStateSettings Settings
        {
            get { return _settings; }
        }

        public event EventHandler SettingsUpdated;

        #endregion

        #region Implementation of IApplicationStateService

        public bool IsConnectionToTabletActive { get; set; }

        public string ConnectedTabletInfo { get; set; }


        #endregion
    }

    public class ApplicationStateSettings : IApplicationStateSettings
    {
        /// <summary>
        /// Starts as Idle and is changed only through Update.
        /// </summary>
        private ApplicationState _applicationState;

        public ApplicationStateSettings()
        {
            _applicationState = ApplicationState.Idle;
        }

        public bool Update(ApplicationState applicationState)
        {
            // Its result decides in ApplicationStateService whether SettingsUpdated is raised.
            return PropertyChanged.ChangeAndNotify(ref _applicationState, applicationState, this, "ApplicationState");
        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Implementation of IApplicationStateSettings

        public ApplicationState ApplicationState
        {
            get { return _applicationState; }
        }

        #endregion
    }
}
