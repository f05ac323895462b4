using System;
using System.Collections.ObjectModel;
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using Norlebex.PhonemeTest.ApplicationServices.Patient.Workflows;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.Patient
{
    /// <summary>
    ///     The patient management service.
    /// </summary>
    public class PatientManagementService : IPatientManagementService
    {
        /// <summary>
        /// Dependencies are fixed at construction and never reassigned; only the current patient
        /// and the patient list change over the service's lifetime.
        /// </summary>
        private readonly IEnvironment _environment;
        private readonly IPatientFactory _patientFactory;
        private readonly ObservableCollection<IPatient> _patients;
        private readonly IPhonemeTestRealm _phonemeTestRealm;
        private readonly IPatientImportService _patientImportService;
        private readonly IPatientSerializationService _patientSerializationService;
        private readonly IWorkflowFactory _workflowFactory;
        private IPatient _currentPatient;

        /// <summary>
        ///     Initializes a new instance of the <see cref="PatientManagementService" /> class.
        /// </summary>
        /// <param name="workflowFactory">The workflow factory.</param>
        /// <param name="patientSerializationService">The patient serialization service.</param>
        /// <param name="phonemeTestRealm">The phoneme test realm.</param>
        /// <param name="patientFactory">The patient factory.</param>
        /// <param name="patientImportService">The patient import service</param>
        /// <param name="environment">The environment.</param>
        public PatientManagementService(IWorkflowFactory workflowFactory,
                                        IPatientSerializationService patientSerializationService,
                                        IPhonemeTestRealm phonemeTestRealm, IPatientFactory patientFactory,
                                        IPatientImportService patientImportService,
                                        IEnvironment environment)
        {
            _workflowFactory = Guard.ArgumentNotNull(workflowFactory, "workflowFactory");
            _patientSerializationService = Guard.ArgumentNotNull(patientSerializationService,
                                                                 "patientSerializationService");
            _phonemeTestRealm = Guard.ArgumentNotNull(phonemeTestRealm, "phonemeTestRealm");
            _patientFactory = Guard.ArgumentNotNull(patientFactory, "patientFactory");
            _patientImportService = Guard.ArgumentNotNull(patientImportService, "patientImportService");
            _environment = Guard.ArgumentNotNull(environment, "environment");

            // The handler is attached before the list is copied from the realm, so an addition or
            // removal raised while the snapshot is taken still reaches the handler.
            _phonemeTestRealm.PatientsChanged += OnPatientsChanged;

            // The observable list is a copy of the realm's patients; it stays in step only through
            // OnPatientsChanged, so changes must go through the realm and not straight into this
            // collection.
            _patients = new ObservableCollection<IPatient>(_phonemeTestRealm.Patients);

            CreatePatientCommand = new Command<IPatient>(CreatePatientCommandExecute);
            DeletePatientCommand = new Command<IPatient>(DeletePatientCommandExecute, DeletePatientCommandCanExecute);
            EditPatientCommand = new Command<IPatient>(EditPatientCommandExecute, EditPatientCommandCanExecute);
            ExportPatientCommand = new Command<IPatient>(ExportPatientCommandExecute,
                                                         ExportPatientCommandCanExecute);
            ImportPatientCommand = new Command(ImportPatientCommandExecute);
        }

        #region IPatientManagementService Members

        /// <summary>
        ///     Gets the create patient command.
        /// </summary>
        public Command<IPatient> CreatePatientCommand { get; private set; }
        /// <summary>
        ///     Gets the edit patient command.
        /// </summary>
        public Command<IPatient> EditPatientCommand { get; private set; }

        /// <summary>
        ///     Gets the delete patient command.
        /// </summary>
        public Command<IPatient> DeletePatientCommand { get; private set; }

        /// <summary>
        ///     Gets the import patient command
        /// </summary>
        public Command ImportPatientCommand { get; private set; }
        /// <summary>
        ///     Gets the export patient command.
        /// </summary>
        public Command<IPatient> ExportPatientCommand { get; private set; }

        /// <summary>
        ///     Exports the patient
        /// </summary>
        /// <param name="patient">The patient.</param>
        /// <param name="filePath">The file path.</param>
        public void ExportPatient(IPatient patient, string filePath)
        {
            Guard.ArgumentNotNull(patient, "patient");
            Guard.ArgumentNotNull(filePath, "filePath");
            _patientSerializationService.Serialize(patient, filePath);
        }


        /// <summary>
        ///     Imports the patient
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public void ImportPatient(string filePath)
        {
            Guard.ArgumentNotNull(filePath, "filePath");
            // A fresh patient from the factory is handed in as the target to fill; a null result
            // means nothing was read, and then the realm stays unchanged.
            IPatient patient = _patientSerializationService.Deserialize(_patientFactory.CreateNew(), filePath);

            if (patient != null)
                 {
                _phonemeTestRealm.Add(patient);
            }
        }

        /// <summary>
        ///     Occurs when [current patient changed].
        /// </summary>
        public event EventHandler<EventArgs<IPatient>> CurrentPatientChanged;
        /// <summary>
        ///     Gets or sets the CurrentPatient.
        /// </summary>
        /// <value>
        ///     The type of the current patient.
        /// </value>
        public IPatient CurrentPatient
        {
            get { return _currentPatient; }
            set
            {
                _currentPatient = value;
                // Listeners are told before the command states are refreshed, so handlers see the
                // new patient while the buttons may still show the old enabled state.
                CurrentPatientChanged.Notify(this, new EventArgs<IPatient>(value));

                // Edit, export and delete can run only with a current patient, so each must
                // re-query its can-execute state whenever the selection changes, including a
                // change to null.
                EditPatientCommand.RaiseCanExecuteChanged();
                ExportPatientCommand.RaiseCanExecuteChanged();
                DeletePatientCommand.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        ///     Gets the Patients.
        /// </summary>
        /// <value>
        ///     The type of the patient.
        /// </value>
        public ObservableCollection<IPatient> Patients
        {
            get { return _patients; }
        }
        /// <summary>
        ///     Execute import patient command
        /// </summary>
        /// <param name="obj">The objects </param>
        private void ImportPatientCommandExecute(object obj)
        {
            _patientImportService.ImportPatient();
        }

        private void OnPatientsChanged(object sender, PatientsChangedEventArgs e)
        {
            // Added and removed patients are mirrored one by one; removal relies on the
            // collection's equality check, so a patient instance not already in the list is
            // skipped without error.
            foreach (IPatient patientSession in e.Added)
            {
                _patients.Add(patientSession);
            }

            foreach (IPatient patientSession in e.Removed)
            {
                _patients.Remove(patientSession);
            }
        }

        /// <summary>
        /// The command parameter is ignored; a new patient is always built from the factory.
        /// </summary>
        private void CreatePatientCommandExecute(IPatient info)
        {
            IPatient patient = _patientFactory.CreateNew();

            var result =
                _workflowFactory.CreateWorkflow<AddPatientWorkflow>().Initialize(patient).Run();

            // The patient joins the realm and becomes current only when the dialog ends in success;
            // on cancel it is never stored and the current patient stays as it was.
            if (result.Equals(WorkflowResult.Successful))
            {
                _phonemeTestRealm.Add(patient);
                CurrentPatient = patient;
            }
        }


        /// <summary>
        /// Main purpose of this method is to be called by PatientImportService which imports a patient from a certain folder.
        /// The already loaded patient is added to the realm and becomes the current patient.
        /// </summary>
        /// <param name="patient"><see cref="IPatient"/> The patient to add</param>
        public void AddNewPatient(IPatient patient)
        {
            // The patient is added to the realm first, so it is already in the list when listeners
            // of CurrentPatientChanged react to it.
            _phonemeTestRealm.Add(patient);
            CurrentPatient = patient;
        }

        private bool DeletePatientCommandCanExecute(IPatient commandParameter)
        {
            return CurrentPatient != null;
        }

        private void DeletePatientCommandExecute(IPatient commandParameter)
        {
            // The check is repeated here because the command can be executed directly without the
            // UI asking CanExecute first.
            if (!DeletePatientCommandCanExecute(commandParameter))
            {
                return;
            }

            var result =
                _workflowFactory.CreateWorkflow<DeletePatientWorkflow>()
                                .Initialize(CurrentPatient)
                                .Run();

            if (result.Equals(WorkflowResult.Successful))
            {
                // The realm removal happens only after a successful dialog, and the selection is
                // cleared afterwards so the commands that need a patient become disabled.
                _phonemeTestRealm.Remove(CurrentPatient);
                CurrentPatient = null;
            }
        }

        private bool EditPatientCommandCanExecute(IPatient commandParameter)
        {
            return CurrentPatient != null;
        }

        private void EditPatientCommandExecute(IPatient commandParameter)
        {
            if (!EditPatientCommandCanExecute(commandParameter))
            {
                return;
            }

            WorkflowResult result =
                _workflowFactory.CreateWorkflow<EditPatientWorkflow>()
                                .Initialize(CurrentPatient)
                                .Run();
            if (result.Equals(WorkflowResult.Successful))
            {
                // Edits are written back only on success; after a cancel any changes made in the
                // dialog remain on the in-memory patient without being saved.
                CurrentPatient.Save();
            }
        }

        private bool ExportPatientCommandCanExecute(IPatient commandParameter)
        {
            return CurrentPatient != null;
        }

        private void ExportPatientCommandExecute(IPatient commandParameter)
        {
            if (!ExportPatientCommandCanExecute(commandParameter))
            {
                return;
            }

            // Format indexes are out of order on purpose: the name reads date, last name, first
            // name, id. For example, 20240105-Doe-Jane-42 on that day for patient id 42.
            var fileName = Core.Format.Invariant("{0:yyyyMMdd}-{2}-{3}-{1}", System.DateTime.Today,
                                            CurrentPatient.Id,
                                            CurrentPatient.PersonalData.LastName, CurrentPatient.PersonalData.FirstName);
         
            var filePath = _environment.ExportFolder;

            _workflowFactory.CreateWorkflow<ExportPatientWorkflow>()
            .Initialize(filePath, fileName).Run();

        }
        #endregion
    }



}
