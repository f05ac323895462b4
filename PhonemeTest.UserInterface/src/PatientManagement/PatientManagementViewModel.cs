using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using Norlebex.Core;
using Norlebex.Core.Presentation;
using Norlebex.Core.Presentation.Collections;
using Norlebex.Core.Presentation.Commands;
using Norlebex.Core.Presentation.Localization;
using Norlebex.PhonemeTest.ApplicationServices.Configuration;
using Norlebex.PhonemeTest.ApplicationServices.Patient;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.UserInterface.PatientManagement.Workflows;
using Norlebex.PhonemeTest.UserInterface.Infrastructure;
using IContainer = Norlebex.PhonemeTest.UserInterface.Infrastructure.IContainer;

namespace Norlebex.PhonemeTest.UserInterface.PatientManagement
{
    /// <summary>
    /// View model of the patient management
    /// </summary>
    public class PatientManagementViewModel : IPatientManagementViewModel, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Store a reference to the patient factory service (part of application services)
        /// </summary>
        private readonly IPatientFactory _patientFactory;

        /// <summary>
        /// Store a reference to the views controller (part of application services)
        /// </summary>
        private readonly IViewsController _viewsController;

        /// <summary>
        /// Store a reference to the view model part of application services
        /// </summary>
        private readonly IPatientManagementService _patientManagementService;

        /// <summary>
        /// The session management service
        /// </summary>
        private readonly ISessionManagementService _sessionManagementService;

        /// <summary>
        /// The user interface settings
        /// </summary>
        private readonly IUserInterfaceSettings _userInterfaceSettings;

        /// <summary>
        /// Resolves the edit dialog's view model per use, so each overlay gets its own instance.
        /// </summary>
        private readonly IContainer _container;

        /// <summary>
        /// Service that provides machine dependent data provided by application API
        /// </summary>
        private readonly IEnvironment _environment;

        /// <summary>
        ///   The test results service
        /// </summary>
        private readonly ITestResultsService _testResultsService;

        /// <summary>
        /// Currently entered search text
        /// </summary>
        private string _searchText;
        #endregion

        /// <summary>
        /// Only globalSettings is kept as a property; translationManager and configurationService
        /// are only null-checked, and secondScreenInfoService and environment are read once here.
        /// </summary>
        public PatientManagementViewModel(IPatientManagementService patientManagementService, ISessionManagementService sessionManagementService, IConfigurationService configurationService, ITestResultsService testResultsService, ISecondScreenInfoService secondScreenInfoService, ITranslationManager translationManager, IGlobalSettings globalSettings, IViewsController viewsController, IUserInterfaceSettings userInterfaceSettings, IContainer container, IPatientFactory patientFactory, IEnvironment environment)
        {
            _patientFactory = Guard.ArgumentNotNull(patientFactory, "patientFactory");
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            _patientManagementService = Guard.ArgumentNotNull(patientManagementService, "patientManagementService");
            _sessionManagementService = Guard.ArgumentNotNull(sessionManagementService, "sessionManagementService");
            _container = Guard.ArgumentNotNull(container, "container");
            _environment = Guard.ArgumentNotNull(environment, "environment");
            // The service can change the current session on its own, so the bound property is
            // re-raised to keep the view in step.
            _sessionManagementService.CurrentSessionChanged += (sender, args) => PropertyChanged.Notify(this, "CurrentSelectedSession");
            Guard.ArgumentNotNull(globalSettings, "globalSettings");
            _testResultsService = Guard.ArgumentNotNull(testResultsService, "testResultsService");
            _userInterfaceSettings = Guard.ArgumentNotNull(userInterfaceSettings, "userInterfaceSettings");
            Guard.ArgumentNotNull(secondScreenInfoService, "secondScreenInfoService");
            Guard.ArgumentNotNull(translationManager, "translationManager");
            Guard.ArgumentNotNull(configurationService, "configurationService");

            SecondScreenInfo = secondScreenInfoService.Info;
            GlobalSettings = globalSettings;
            IsInternalInstallation = environment.IsInternalInstallation;
            _testResultsService.CurrentTestResultChanged += (sender, args) => PropertyChanged.Notify(this, "CurrentTestResult");

            DeleteSessionCommand = sessionManagementService.DeleteSessionCommand;
            ExportSessionCommand = sessionManagementService.ExportSessionCommand;

            CreateAndStartSessionCommand = new Command(CreateAndStartSessionCommandExecute);
            CreatePatientCommand = new Command(CreatePatientCommandExecute);
            DeletePatientCommand = patientManagementService.DeletePatientCommand;

            ExportPatientCommand = patientManagementService.ExportPatientCommand;
            ImportPatientCommand = patientManagementService.ImportPatientCommand;

            EditPatientCommand = new Command<IPatient>(EditPatientCommandExecute);
            StartTestResultsCommand = _testResultsService.StartTestResultsCommand;

            // The view wraps the service's own patient collection, so adds and removes there show
            // up here and go through the search filter.
            PatientList = new ListCollectionView<IPatient>(_patientManagementService.Patients) { Filter = FilterPatientCallback };
            // The patient number "Id" is the primary sort key, and last name only orders patients
            // sharing an Id.
            PatientList.SortDescriptions.Add(new SortDescription("Id", ListSortDirection.Ascending));
            PatientList.SortDescriptions.Add(new SortDescription("PersonalData.LastName", ListSortDirection.Ascending));
            // The handler runs after the sort and filter are applied, so it can move the selection
            // within the view.
            PatientList.CollectionChanged += OnPatientsCollectionChanged;
            _patientManagementService.CurrentPatientChanged += (sender, args) => PropertyChanged.Notify(this, "CurrentSelectedPatient");

        }

        /// <summary>
        /// Edits a copy of the service's current patient, not the command parameter, so Cancel
        /// leaves the stored patient as it was.
        /// </summary>
        private void EditPatientCommandExecute(IPatient patient)
        {
            var viewModel = _container.Resolve<EditPatientViewModel>();
            var originalPatient = _patientManagementService.CurrentPatient;
            var clonedPatient = (IPatient)originalPatient.Clone();
            // Patient number and Guid are copied back after Clone so the edited copy keeps the
            // identity of the stored patient.
            clonedPatient.PersonalData.PatientNumber = originalPatient.PersonalData.PatientNumber;
            clonedPatient.PersonalData.GuidString = originalPatient.PersonalData.GuidString;
            viewModel.Patient = clonedPatient;
            _viewsController.ShowOverlay(new EditPatientView(viewModel));
        }

        private void CreatePatientCommandExecute(object obj)
        {
            var viewModel = _container.Resolve<EditPatientViewModel>();
            viewModel.Patient = _patientFactory.CreateNew();
            viewModel.IsNewPatient = true;
            _viewsController.ShowOverlay(new EditPatientView(viewModel));
        }

        /// <summary>
        /// Running inside Noah shows a waiting overlay instead of the local new-session dialog.
        /// </summary>
        private void CreateAndStartSessionCommandExecute(object obj)
        {
            if (_environment.IsRunningInNoah)
            {
                _viewsController.ShowOverlay(OverlayType.TestConditionsNoah);
            }
            else
            {
                _viewsController.ShowOverlay(OverlayType.TestConditions);
            }
        }

        #region IPatientManagementViewModel

        /// <summary>
        /// The current info about the second screen
        /// </summary>
        public ISecondScreenInfo SecondScreenInfo { get; private set; }

        /// <summary>
        /// Gets the create session command
        /// </summary>
        public ICommand CreateAndStartSessionCommand { get; private set; }

        /// <summary>
        /// Gets the delete session command
        /// </summary>
        public ICommand DeleteSessionCommand { get; private set; }

        /// <summary>
        /// Gets the start test results command
        /// </summary>
        public ICommand StartTestResultsCommand { get; private set; }

        /// <summary>
        /// Gets the create patient command
        /// </summary>
        public ICommand CreatePatientCommand { get; private set; }

        /// <summary>
        /// Gets the delete patient command
        /// </summary>
        public ICommand DeletePatientCommand { get; private set; }

        /// <summary>
        /// Gets the edit patient command
        /// </summary>
        public ICommand EditPatientCommand { get; private set; }

        /// <summary>
        /// Gets the export patient command
        /// </summary>
        public ICommand<IPatient> ExportPatientCommand { get; private set; }

        /// <summary>
        /// Gets the import patient command
        /// </summary>
        public ICommand ImportPatientCommand { get; private set; }

        /// <summary>
        ///   Gets the export session command
        /// </summary>
        public ICommand<ISessionEnvelope> ExportSessionCommand { get; private set; }

        /// <summary>
        /// Every change refreshes the filtered list, so each keystroke re-runs the filter over all
        /// patients.
        /// </summary>
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _searchText, value, this, "SearchText");
                PatientList.Refresh();
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsRunningInNoah
        /// </summary>
        public bool IsRunningInNoah
        {
            get { return _environment.IsRunningInNoah; }
        }

        /// <summary>
        /// Gets a value indicating whether is patient selected
        /// </summary>
        public bool IsPatientSelected
        {
            get
            {
                // A current patient with both first and last name empty counts as not selected,
                // which covers a blank placeholder entry.
                return PatientList != null
                    && PatientList.Current != null 
                    && (!string.IsNullOrEmpty(PatientList.Current.PersonalData.LastName) || !string.IsNullOrEmpty(PatientList.Current.PersonalData.FirstName));
            }
        }

        /// <summary>
        ///   Gets the list of patients
        /// </summary>
        public ICollectionView<IPatient> PatientList { get; private set; }

        /// <summary>
        /// Gets the current test result
        /// </summary>
        public ITestResultInfo CurrentTestResult
        {
            get
            {
                return _testResultsService.CurrentTestResult;
            }
        }

        /// <summary>
        ///   Gets or sets the current selected patient
        /// </summary>
        public IPatient CurrentSelectedPatient
        {
            get { return _patientManagementService.CurrentPatient; }
            set
            {
                // Reference equality guard stops a loop between the service's change event and
                // this setter.
                if (value == _patientManagementService.CurrentPatient)
                {
                    return;
                }
                _patientManagementService.CurrentPatient = value;
                PropertyChanged.Notify(this, "CurrentSelectedPatient");
            }
        }

        /// <summary>
        ///   Gets or sets the current selected session
        /// </summary>
        public ISessionEnvelope CurrentSelectedSession
        {
            get { return _sessionManagementService.CurrentSession; }
            set
            {
                // No equality check here, so setting the same session still notifies.
                _sessionManagementService.CurrentSession = value;
                PropertyChanged.Notify(this, "CurrentSelectedSession");
            }
        }
        
        /// <summary>
        ///   Gets the global application settings
        /// </summary>
        public IGlobalSettings GlobalSettings { get; private set; }

        /// <summary>
        ///   Gets the user interface settings
        /// </summary>
        public IUserInterfaceSettings UserInterfaceSettings
        {
            get { return _userInterfaceSettings; }
        }

        /// <summary>
        /// Gets a value indicating whether running in an internal installation
        /// </summary>
        public bool IsInternalInstallation { get; private set; }

        /// <summary>
        /// Gets the command for selecting a first session
        /// </summary>
        public ICommand<ITestResultInfo> SelectFirstSessionCommand
        {
            // Always null here, so bindings to these commands get no command.
            get { return null; }
        }

        /// <summary>
        /// Gets the command for selecting a second session
        /// </summary>
        public ICommand<ITestResultInfo> SelectSecondSessionCommand
        {
            get { return null; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// A filter predicate that filters the patients on the configured search text
        /// </summary>
        private bool FilterPatientCallback(object obj)
        {
            var patient = obj as IPatient;
            // Non-patient items and an empty search text pass the filter, so everything shows when
            // nothing is typed.
            if (patient == null || string.IsNullOrEmpty(_searchText))
            {
                return true;
            }
            // Case-insensitive substring match on first or last name; with search "mü", a last
            // name "Müller" matches because both sides are lowered with the invariant culture.
            // A patient added in this run without a first name holds null there, not "".
            var searchText = _searchText.ToLower(CultureInfo.InvariantCulture);
            return (patient.PersonalData.FirstName ?? string.Empty).ToLower(CultureInfo.InvariantCulture).Contains(searchText)
                || patient.PersonalData.LastName.ToLower(CultureInfo.InvariantCulture).Contains(searchText);
        }

        /// <summary>
        /// Handle the patients collection changed
        /// </summary>
        private void OnPatientsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // When a patient is deleted then the last patient is selected if there is any
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // After a delete the selection moves to the last item of the sorted, filtered
                // view, not the neighbour of the removed patient.
                PatientList.MoveCurrentToLast();
            }

            // When a patient is added then it becomes selected once added
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Only the first added item is selected, so a batch add selects just its first
                // patient.
                PatientList.MoveCurrentTo(e.NewItems[0]);
            }
        }

    }
}
