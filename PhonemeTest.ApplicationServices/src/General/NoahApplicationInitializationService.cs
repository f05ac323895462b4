/*
 * Prepares the application when it is hosted by Noah. It picks the current patient and tries to
 * match a session to the Noah action now running, then runs the workflow that shows the initial
 * views. Patient and session are set before that workflow runs, so the initial views can use them.
 * The matching action is the current Noah action if it is a PhonemeTest action, otherwise its
 * first parent of that kind in the same action group. The session is the patient's session
 * envelope whose Id equals that action's Id.
 */
using System.Linq;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.NoahIntegration.Module;
using Norlebex.PhonemeTest.ApplicationServices.General.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure.Hosting;
using Norlebex.PhonemeTest.ApplicationServices.Noah;
using Norlebex.PhonemeTest.ApplicationServices.Patient;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.General
{
    public class NoahApplicationInitializationService : IApplicationInitialization
    {
        private readonly IPatientRepository _patientRepository;
        private readonly IPatientManagementService _patientManagementService;
        private readonly INoahModuleSever _noahModuleSever;
        private readonly ISessionManagementService _sessionManagementService;
        private readonly IWorkflowFactory _workflowFactory;
        private readonly ILogService _logService;

        public NoahApplicationInitializationService(
            [LogServiceName] ILogService logService,
            IWorkflowFactory workflowFactory,
            IPatientRepository patientRepository,
            IPatientManagementService patientManagementService,
            INoahModuleSever noahModuleSever,
            ISessionManagementService sessionManagementService)
        {
            _patientRepository = Guard.ArgumentNotNull(patientRepository, "patientRepository");
            _patientManagementService = Guard.ArgumentNotNull(patientManagementService, "patientManagementService");
            _noahModuleSever = Guard.ArgumentNotNull(noahModuleSever, "noahModuleSever");
            _sessionManagementService = Guard.ArgumentNotNull(sessionManagementService, "sessionManagementService");
            _workflowFactory = Guard.ArgumentNotNull(workflowFactory, "workflowFactory");
            _logService = Guard.ArgumentNotNull(logService, "logService");
        }

        public virtual void Initialize(bool isFirstInitializationAfterInstallation)
        {
            _logService.Info("Start initialization");

            // Takes the first patient the repository returns, or null when it returns none; any
            // other patients are ignored.
            _patientManagementService.CurrentPatient = _patientRepository.FindAll().FirstOrDefault();

            // Try to find current session from Noah's currently running action
            if (_patientManagementService.CurrentPatient != null)
            {
                INoahAction currentPhonemeTestAction = FindCurrentPhonemeTestAction();

                if (currentPhonemeTestAction != null)
                {
                    // Assigned only when an action was found, otherwise the current session is
                    // left untouched; FirstOrDefault assigns null when no envelope has the
                    // action's Id.
                    _sessionManagementService.CurrentSession =
                        _patientManagementService.CurrentPatient.SessionEnvelopes.FirstOrDefault(
                            envelope => envelope.Id == currentPhonemeTestAction.Id);
                }
            }

            // Runs whether or not a patient or session was found.
            var initializeApplicationWorkflow = _workflowFactory.CreateWorkflow<InitializeApplicationWorkflow>();
            initializeApplicationWorkflow.Run();

            _logService.Info("Initialization finished");
        }

        private INoahAction FindCurrentPhonemeTestAction()
        {
            // try to find the current PhonemeTest action along 
            // the parents of the current action
            INoahAction currentAction = _noahModuleSever.CurrentAction;

            // With no running Noah action, no session can be matched.
            if (currentAction == null)
            {
                return null;
            }

            // Checked first, so an action that is itself a PhonemeTest action wins over its
            // parents.
            if (PhonemeTestAction.IsPhonemeTestAction(currentAction))
            {
                return currentAction;
            }

            // Searching for a parent action with the same ActionGroup as the current action.
            return currentAction.Parent.FirstOrDefault(
                action => PhonemeTestAction.IsPhonemeTestAction(action) &&
                action.ActionGroup == currentAction.ActionGroup);
        }
    }
}
