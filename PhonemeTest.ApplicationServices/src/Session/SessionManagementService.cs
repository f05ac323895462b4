/*
 * Keeps a flat, observable list of the session envelopes of every patient and tracks which
 * envelope is current, handing creation, deletion and export to workflows from the workflow
 * factory and file reading and writing to the serialization service. The list is rebuilt whenever
 * the patient collection changes or the current patient changes, and a change of current patient
 * also moves the current session to that patient's last envelope. Setting CurrentSession raises
 * CurrentSessionChanged and re-evaluates the create-and-start command, which may run only while a
 * current patient exists. That command adds a new envelope to the current patient, runs the
 * session workflow and always final-saves the session afterwards. Depending on the workflow
 * result, it then deletes the session again or starts application shutdown.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Session
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Norlebex.Core;
    using Norlebex.Core.Presentation.Commands;
    using Norlebex.Core.Presentation.Workflows;
    using Norlebex.PhonemeTest.ApplicationServices.Analytics;
    using Norlebex.PhonemeTest.ApplicationServices.Fitting;
    using Norlebex.PhonemeTest.ApplicationServices.General;
    using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
    using Norlebex.PhonemeTest.ApplicationServices.Patient;
    using Norlebex.PhonemeTest.ApplicationServices.Session.Workflows;
    using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session;
    using Norlebex.PhonemeTest.Domain.Serialization.Model;
    using Norlebex.PhonemeTest.Domain.Session;
    using Norlebex.PhonemeTest.Library.Presentation.Workflows;

    /// <summary>The session management service.</summary>
    public class SessionManagementService : ISessionManagementService
    {
        private readonly IApplicationExitService _applicationExitService;
        private readonly ISessionFactory _sessionFactory;
        private readonly IPatientManagementService _patientManagementService;
        private readonly ISessionSerializationService _sessionSerializationService;
        private readonly IWorkflowFactory _workflowFactory;
        private readonly IEnvironment _environment;
        private readonly IFittingManagementService _fittingManagementService;
        private readonly IAnalyticsSessionManager _analyticsSessionManager;
        /// <summary>
        /// Flat list across all patients. The instance returned by Sessions never changes;
        /// RefreshSessions only replaces its contents.
        /// </summary>
        private readonly ObservableCollection<ISessionEnvelope> _sessions = new ObservableCollection<ISessionEnvelope>();
        /// <summary>
        /// Backing field of CurrentSession. Assign through the property so that the change event
        /// and the command refresh are raised.
        /// </summary>
        private ISessionEnvelope _currentSession;

        /// <summary>Initializes a new instance of the <see cref="SessionManagementService"/> class.</summary>
        /// <param name="sessionFactory">The session factory.</param>
        /// <param name="patientManagementService">The patient management service.</param>
        /// <param name="sessionSerializationService">The session storage service.</param>
        /// <param name="workflowFactory">The workflow factory.</param>
        /// <param name="applicationExitService">The application exit service.</param>
        /// <param name="environment">The environment.</param>
        /// <param name="fittingManagementService">The fitting management service.</param>
        /// <param name="analyticsSessionManager">The analytics session manager.</param>
        /// <exception cref="ArgumentNullException">Thrown when any of the required arguments is null.</exception>
        public SessionManagementService(
            ISessionFactory sessionFactory,
            IPatientManagementService patientManagementService,
            ISessionSerializationService sessionSerializationService,
            IWorkflowFactory workflowFactory,
            IApplicationExitService applicationExitService,
            IEnvironment environment,
            IFittingManagementService fittingManagementService,
            IAnalyticsSessionManager analyticsSessionManager)
        {
            _sessionFactory = Guard.ArgumentNotNull(sessionFactory, "sessionFactory");
            _patientManagementService = Guard.ArgumentNotNull(patientManagementService, "patientManagementService");
            _sessionSerializationService = Guard.ArgumentNotNull(sessionSerializationService, "sessionSerializationService");
            _workflowFactory = Guard.ArgumentNotNull(workflowFactory, "workflowFactory");
            _applicationExitService = Guard.ArgumentNotNull(applicationExitService, "applicationExitService");
            _environment = Guard.ArgumentNotNull(environment, "environment");
            _fittingManagementService = Guard.ArgumentNotNull(fittingManagementService, "fittingManagementService");
            _analyticsSessionManager = Guard.ArgumentNotNull(analyticsSessionManager, "analyticsSessionManager");

            // The commands are built before the event subscriptions and the first RefreshSessions
            // call, because RefreshSessions calls RaiseCanExecuteChanged on
            // CreateAndStartSessionCommand and would throw a NullReferenceException while that
            // property is still null.
            DeleteSessionCommand = new Command<ISessionEnvelope>(DeleteSession, CanDeleteSession);
            CreateAndStartSessionCommand = new Command(CreateAndStartSessionCommandExecute, CreateAndStartSessionCommandCanExecute);
            ExportSessionCommand = new Command<ISessionEnvelope>(ExportSessionCommandExecute, ExportSessionCommandCanExecute);

            // Any change to the patient collection rebuilds the whole session list rather than
            // patching it.
            _patientManagementService.Patients.CollectionChanged += (sender, args) => RefreshSessions();
            _patientManagementService.CurrentPatientChanged += PatientManagementServiceOnCurrentPatientChanged;
            // Fills the list once for the patients already present at construction.
            RefreshSessions();
        }

        /// <summary>
        /// Moves the current session to the new current patient's last envelope in
        /// SessionEnvelopes, or to null when there is no patient or the patient has no envelopes,
        /// then rebuilds the list.
        /// </summary>
        private void PatientManagementServiceOnCurrentPatientChanged(object sender, EventArgs<IPatient> eventArgs)
        {
            if (_patientManagementService.CurrentPatient == null)
            {
                CurrentSession = null;
                RefreshSessions();
                return;
            }

            CurrentSession = _patientManagementService.CurrentPatient.SessionEnvelopes.LastOrDefault();
            RefreshSessions();
        }

        /// <summary>The current session changed event.</summary>
        public event EventHandler<EventArgs<ISessionEnvelope>> CurrentSessionChanged;

        /// <summary>Gets the session.</summary>
        public ObservableCollection<ISessionEnvelope> Sessions
        {
            get
            {
                return _sessions;
            }
        }

        /// <summary>Gets the delete session command.</summary>
        public ICommand<ISessionEnvelope> DeleteSessionCommand { get; private set; }

        /// <summary>Gets the export session command.</summary>
        public ICommand<ISessionEnvelope> ExportSessionCommand { get; private set; }

        /// <summary>Gets or sets the current session.</summary>
        public ISessionEnvelope CurrentSession
        {
            get
            {
                return _currentSession;
            }

            set
            {
                // There is no equality check, so assigning the same value again still raises
                // CurrentSessionChanged and the can-execute refresh.
                _currentSession = value;
                CurrentSessionChanged.Notify(this, new EventArgs<ISessionEnvelope>(value));
                CreateAndStartSessionCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>Opens the session.</summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>The <see cref="ISession"/>.</returns>
        public ISession OpenSession(string filePath)
        {
            Guard.ArgumentNotNull(filePath, "filePath");

            // The deserialized session is only returned. It is not wrapped in an envelope, added
            // to Sessions or made current.
            return _sessionSerializationService.Deserialize(filePath);
        }

        /// <summary>Saves the session.</summary>
        /// <param name="session">The session to serialize.</param>
        /// <param name="filePath">The file path to serialize into.</param>
        public void SaveSession(ISession session, string filePath)
        {
            Guard.ArgumentNotNull(session, "session");
            Guard.ArgumentNotNull(filePath, "filePath");

            _sessionSerializationService.Serialize(session, filePath);
        }

        /// <summary>The save session.</summary>
        public void SaveSession()
        {
            // Requires CurrentSession to be non-null, since there is no guard here.
            CurrentSession.Save();
        }

        /// <summary>
        /// Calls FinalSave on the current session, which must be non-null. StartTestWorkflow calls
        /// this after every run of the session workflow, before it looks at the result.
        /// </summary>
        public void FinalSession()
        {
            CurrentSession.FinalSave();
        }

        /// <summary>Gets the create and start session command.</summary>
        public Command CreateAndStartSessionCommand { get; private set; }

        /// <summary>The delete session.</summary>
        /// <param name="sessionEnvelope">The session envelope.</param>
        public void DeleteSession(ISessionEnvelope sessionEnvelope)
        {
            var sessionToDelete = sessionEnvelope;
            // The guard checks only that a session is given.
            if (!CanDeleteSession(sessionToDelete))
            {
                return;
            }

            // The workflow decides whether deletion goes ahead. The patient and the list are
            // changed only when it reports Successful; any other result leaves everything as it
            // was.
            var deleteSessionWorkflow = _workflowFactory.CreateWorkflow<DeleteSessionWorkflow>().Initialize(sessionToDelete);
            var result = deleteSessionWorkflow.Run();
            if (result == WorkflowResult.Successful)
            {
                // The next current session is the last other envelope of the deleted session's
                // patient, found by Id before anything is removed. With envelopes 1, 2, 3,
                // deleting 3 makes 2 current, deleting 1 makes 3 current, and deleting the only
                // envelope makes it null.
                CurrentSession = sessionToDelete.Patient.SessionEnvelopes.LastOrDefault(s => s.Id != sessionToDelete.Id);
                // The envelope is removed from the current patient and from the flat list. The
                // flat list is not rebuilt here, so both removals are needed to keep the two in
                // step.
                SelectedPatient.Remove(sessionToDelete);
                _sessions.Remove(sessionToDelete);
            }
        }

        /// <summary>The export session.</summary>
        /// <param name="session">The session.</param>
        /// <param name="filePath">The file path.</param>
        public void ExportSession(ISessionEnvelope session, string filePath)
        {
            Guard.ArgumentNotNull(session, "session");
            Guard.ArgumentNotNull(filePath, "filePath");

            // Only the inner Session is written, not the envelope with its fitting or audiogram
            // group.
            _sessionSerializationService.Serialize(session.Session, filePath);
        }

        /// <summary>The create and activate session.</summary>
        public void CreateAndActivateSession()
        {
            // With addToList false, the new envelope is not added to the patient or to Sessions
            // and no analytics call is made. It only becomes current, or null if creation fails.
            CurrentSession = CreateSession(false);
        }

        private ISessionEnvelope CreateSession(bool addToList = true)
        {
            if (addToList)
            {
                // This runs before the new session exists, so it receives whatever CurrentSession
                // holds at this moment. It is also called when creation below fails and returns
                // null.
                _analyticsSessionManager.TestSessionCreated(CurrentSession);
            }

            return CreateSession(SelectedPatient, addToList);
        }

        /// <summary>
        /// Returns null without running any workflow when patient is null, and also returns null
        /// when CreateSessionWorkflow does not report Successful.
        /// </summary>
        private ISessionEnvelope CreateSession(IPatient patient, bool addToList = true)
        {
            if (!CanCreateSession(patient))
            {
                return null;
            }

            var createSessionWorkflow = _workflowFactory.CreateWorkflow<CreateSessionWorkflow>().Initialize();
            var result = createSessionWorkflow.Run();
            if (result == WorkflowResult.Successful)
            {
                var newSession = _sessionFactory.CreateNewEnvelope();
                newSession.Session = createSessionWorkflow.Session;
                // Exactly one of the two groups is attached, chosen by the session's test
                // conditions: aided sessions take the current fitting group, and unaided ones take
                // the current audiogram group.
                if (newSession.Session.TestConditions.IsAided)
                {
                    newSession.FittingGroup = _fittingManagementService.FittingGroups.Current;
                }
                else
                {
                    newSession.AudiogramGroup = _fittingManagementService.AudiogramGroups.Current;
                }

                if (addToList)
                {
                    // The envelope is added to the patient and to the flat list directly.
                    // RefreshSessions is not called, so both adds are needed.
                    patient.Add(newSession);
                    _sessions.Add(newSession);
                }

                return newSession;
            }
            return null;
        }

        private void ExportSessionCommandExecute(ISessionEnvelope commandParameter)
        {
            if (!ExportSessionCommandCanExecute(commandParameter))
            {
                return;
            }

            // The command parameter plays no part in the export; the file name comes from today's
            // date and the current session. For patient Id 7 and session Id 3, it is the date as
            // yyyyMMdd followed by _Patient-7_Session-3.csv.
            var filename = Format.Invariant("{0:yyyyMMdd}_Patient-{1}_Session-{2}.csv", DateTime.Today, CurrentSession.Patient.Id, CurrentSession.Id);
            var directory = _environment.ExportFolder;

            // The workflow receives only the folder and the file name, not the session.
            _workflowFactory.CreateWorkflow<ExportSessionWorkflow>().Initialize(directory, filename).Run();
        }

        private bool ExportSessionCommandCanExecute(ISessionEnvelope commandParameter)
        {
            // Depends only on CurrentSession, not on the parameter passed to the command.
            return CurrentSession != null;
        }

        private bool CreateAndStartSessionCommandCanExecute(object arg)
        {
            // Re-evaluated through RaiseCanExecuteChanged, both from the CurrentSession setter and
            // from RefreshSessions.
            return _patientManagementService.CurrentPatient != null;
        }

        private void CreateAndStartSessionCommandExecute(object param)
        {
            if (!CreateAndStartSessionCommandCanExecute(param))
            {
                return;
            }

            // CurrentSession is set even when creation returns null, which clears any previous
            // current session.
            CurrentSession = CreateSession();

            if (CurrentSession != null)
            {
                // The test starts only when a new envelope was created and added.
                StartTestWorkflow();
            }
        }

        private void StartTestWorkflow()
        {
            var result = _workflowFactory.CreateWorkflow<SessionWorkflow>().Initialize().Run();
            // The session is final-saved for every result, including Canceled, before it may be
            // deleted below.
            FinalSession();
            // Any result other than Canceled or Shutdown keeps the session as it is.
            if (result == ShutdownSupportedWorkflowResult.Canceled)
            {
                // A cancelled run removes the session just created without going through
                // DeleteSessionWorkflow.
                DeleteSessionWithoutUserInteraction();
            }
            else if (result == ShutdownSupportedWorkflowResult.Shutdown)
            {
                StartShutdown();
            }
        }

        private void StartShutdown()
        {
            // Executes the application exit service's close-workflow command with a null
            // parameter.
            _applicationExitService.InitiateCloseWorkflowCommand.Execute(null);
        }

        /// <summary>
        /// Alias for the patient service's current patient. Session creation and envelope removal
        /// both act on this patient.
        /// </summary>
        private IPatient SelectedPatient
        {
            get
            {
                return _patientManagementService.CurrentPatient;
            }
        }

        private bool CanCreateSession(IPatient patient)
        {
            return patient != null;
        }

        private bool CanDeleteSession(ISessionEnvelope sessionEnvelope)
        {
            return sessionEnvelope != null;
        }

        /// <summary>
        /// Performs the same removal steps as the successful branch of DeleteSession, applied to
        /// CurrentSession and skipping the delete workflow. Does nothing when no session is
        /// current.
        /// </summary>
        private void DeleteSessionWithoutUserInteraction()
        {
            var sessionToDelete = CurrentSession;
            if (CanDeleteSession(CurrentSession))
            {
                CurrentSession = sessionToDelete.Patient.SessionEnvelopes.LastOrDefault(s => s.Id != sessionToDelete.Id);
                SelectedPatient.Remove(sessionToDelete);
                _sessions.Remove(sessionToDelete);
            }
        }

        private void RefreshSessions()
        {
            // Clear followed by one Add per envelope, so observers of Sessions see a reset and
            // then each item. Items come in patient order and, within a patient, in
            // SessionEnvelopes order.
            _sessions.Clear();
            foreach (IPatient patient in _patientManagementService.Patients)
            {
                foreach (ISessionEnvelope sessionEnvelope in patient.SessionEnvelopes)
                {
                    _sessions.Add(sessionEnvelope);
                }
            }

            // Changes to the patient collection reach the create command's can-execute state only
            // through this call.
            CreateAndStartSessionCommand.RaiseCanExecuteChanged();
        }
    }
}
