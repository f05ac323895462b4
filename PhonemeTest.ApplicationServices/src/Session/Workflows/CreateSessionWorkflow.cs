/*
 * Builds a new session from the first template configuration of the currently open configuration
 * set, then stamps it with the application name and version. If the session management service has
 * a current session, that session's Session is passed to the factory together with the template.
 * Otherwise the factory creates the session from the template alone. The result is kept and
 * exposed through Session once the workflow has run.
 */
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.Domain.Session;


namespace Norlebex.PhonemeTest.ApplicationServices.Session.Workflows
{
    public class CreateSessionWorkflow : WorkflowBase<WorkflowResult>
    {
        private readonly IEnvironment _environment;
        private readonly ISessionManagementService _sessionManagementService;
        private readonly ISessionFactory _sessionFactory;
        private readonly ISessionTemplateConfigurationService _sessionTemplateConfigurationService;
        private ISession _session;

        public CreateSessionWorkflow([LogServiceNameAttribute] ILogService logService, IEnvironment environment, IWorkflowRegistrationManagement workflowRegistrationManagement, 
                                      ISessionManagementService sessionManagementService, ISessionFactory sessionFactory, ISessionTemplateConfigurationService sessionTemplateConfigurationService) : base(logService, workflowRegistrationManagement)
        {
            _environment = Guard.ArgumentNotNull(environment, "chinook2Environment");
            _sessionManagementService = Guard.ArgumentNotNull( sessionManagementService, "sessionManagementService");
            _sessionFactory = Guard.ArgumentNotNull(sessionFactory, "sessionFactory");
            _sessionTemplateConfigurationService = Guard.ArgumentNotNull(sessionTemplateConfigurationService, "sessionTemplateConfigurationService");
        }

        /// <summary>
        /// Takes no input; it only marks the workflow as initialized and returns it for call
        /// chaining.
        /// </summary>
        public CreateSessionWorkflow Initialize()
        {
            SetAsInitialized();
            return this;
        }

        /// <summary>
        /// Null until RunInternal has run.
        /// </summary>
        public ISession Session
        {
            get { return _session; }
        }

        protected override WorkflowResult RunInternal()
        {
            LogService.DebugFormat("Workflow deals with creating a session");

            var sessionEnvelope = _sessionManagementService.CurrentSession;

            if (sessionEnvelope != null)
            {
                // Index 0 requires an open configuration set that holds at least one template
                // configuration; the existing session object is passed in as well.
                _session = _sessionFactory.CreateNew(sessionEnvelope.Session, _sessionTemplateConfigurationService.CurrentConfigurationSet.SessionTemplateConfigurations[0]);
                // Name and version are joined with one space, so AppName Tool and AppVersion 2.1
                // give "Tool 2.1".
                _session.SetAppNameAndVersion(_environment.AppName + " " + _environment.AppVersion);
            }
            else
            {
                _session = _sessionFactory.CreateNew(_sessionTemplateConfigurationService.CurrentConfigurationSet.SessionTemplateConfigurations[0]);
                _session.SetAppNameAndVersion(_environment.AppName + " " + _environment.AppVersion);
            }

            return WorkflowResult.Successful;
        }
    }
}
