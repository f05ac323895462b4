/*
 * Backs the main shell by exposing application info, the commands behind the shell's menus and
 * status bar, and state flags that are read live from IViewsController and
 * ISessionManagementService. Many commands belong to other services and are only passed through.
 * The rest are local handlers that open help, show overlays or switch views. Both the view-change
 * and the session-change events go to OnCurrentViewOrSessionChanged, which re-raises
 * PropertyChanged for every derived flag and refreshes the CanExecute state of the three
 * status-bar commands, because those flags have no backing fields. Session notes are edited
 * through a staging copy held in SessionNotes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;
using Norlebex.Core.Presentation.Composite;
using Norlebex.PhonemeTest.ApplicationServices.Configuration;
using Norlebex.PhonemeTest.ApplicationServices.General;
using Norlebex.PhonemeTest.ApplicationServices.General.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Patient;
using Norlebex.PhonemeTest.ApplicationServices.RemoteInterface;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.UserInterface.Infrastructure;

namespace Norlebex.PhonemeTest.UserInterface.Foundation
{
    public class MainShellViewModel : IMainShellViewModel, INotifyPropertyChanged
    {
        private readonly IViewsController _viewsController;
        private readonly ISessionManagementService _sessionManagementService;
        private readonly IPatientManagementService _patientManagementService;
        private readonly IEnvironment _environment;
        private readonly IExceptionHandlingWorkflowController _exceptionHandlingWorkflowController;

        /// <summary>
        /// Services whose commands are only forwarded (configuration, application exit, connection
        /// link) are null-checked but not stored. Their command objects are copied into properties
        /// once, so the shell exposes those services' own instances.
        /// </summary>
        public MainShellViewModel(
            IRegionManager regionManager,
            IGlobalSettings globalSettings,
            IEnvironment environment,
            IConfigurationService configurationService,
            IUserInterfaceSettings userInterfaceSettings,
            ISecondScreenInfoService secondScreenInfoService,
            IViewsController viewsController,
            IExceptionHandlingWorkflowController exceptionHandlingWorkflowController,
            ISessionManagementService sessionManagementService,
            IPatientManagementService patientManagementService,
            IApplicationExitService applicationExitService,
            ISaveLogfilesService saveLogfilesService,
            IConnectionLinkService connectionLinkService
            )
        {
            UserInterfaceSettings = userInterfaceSettings;
            RegionManager = Guard.ArgumentNotNull(regionManager, "regionManager");
            GlobalSettings = Guard.ArgumentNotNull(globalSettings, "globalSettings");
            _environment = Guard.ArgumentNotNull(environment, "environment");
            Guard.ArgumentNotNull(configurationService, "configurationService");
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            _sessionManagementService = Guard.ArgumentNotNull(sessionManagementService, "sessionManagementService");
            _patientManagementService = Guard.ArgumentNotNull(patientManagementService, "patientManagementService");
            _exceptionHandlingWorkflowController = Guard.ArgumentNotNull(exceptionHandlingWorkflowController, "exceptionHandlingWorkflowController");
            Guard.ArgumentNotNull(applicationExitService, "applicationExitService");
            Guard.ArgumentNotNull(connectionLinkService, "connectionLinkService");

            // Both events share one handler, since either a view switch or a session switch can
            // change every derived flag below.
            _viewsController.CurrentViewChanged += OnCurrentViewOrSessionChanged;
            _sessionManagementService.CurrentSessionChanged += OnCurrentViewOrSessionChanged;

            // These values are captured once, and OnCurrentViewOrSessionChanged never re-raises
            // them.
            IsInternalInstallation = environment.IsInternalInstallation;
            ApplicationName = environment.ApplicationName;
            ApplicationVersion = environment.ApplicationVersionShort;
            SecondScreenInfo = secondScreenInfoService.Info;

            StartCalibrationCommand = new Command(StartCalibrationCommandExecute);
            ShowAboutCommand = new Command(ShowAboutCommandExecute);
            ShowEulaCommand = new Command(ShowEulaCommandExecute);
            ShowUserGuideCommand = new Command(ShowUserGuideCommandExecute);
            ShowWebHelpCommand = new Command(ShowWebHelpCommandExecute);
            EditConfigurationCommand = configurationService.EditConfigurationCommand;
            LoadConfigurationCommand = configurationService.LoadConfigurationCommand;
            ApplicationExitCommand = applicationExitService.InitiateCloseWorkflowCommand;
            SaveLogfilesToDesktopCommand = saveLogfilesService.SaveLogfilesToDesktopCommand;
            LinkForSecondScreenTabletCommand = connectionLinkService.LinkForSecondScreenTabletCommand;
            EditNotesCommand = new Command(EditNotesCommandExecute);
            ConfirmEditNotesCommand = new Command(ConfirmEditNotesCommandExecute);
            CancelCommand = new Command(CancelCommandExecute);
            ExportPatientCommand = patientManagementService.ExportPatientCommand;
            ExportSessionCommand = sessionManagementService.ExportSessionCommand;
            // The status-bar commands are kept as the concrete Command type so
            // OnCurrentViewOrSessionChanged can call RaiseCanExecuteChanged on them.
            StatusBarClientClickCommand = new Command(StatusBarClientClickCommandExecute, StatusBarClientClickCommandCanExecute);
            StatusBarMeasurementClickCommand = new Command(StatusBarMeasurementClickCommandExecute, StatusBarMeasurementClickCommandCanExecute);
            StatusBarResultsClickCommand = new Command(StatusBarResultsClickCommandExecute, StatusBarResultsClickCommandCanExecute);
        }


        private void ShowUserGuideCommandExecute(object commandParameter)
        {
            var helpDir = _environment.ApplicationHelpDirectory;
            // Builds the file name from the UI language. For example, German gives
            // "PhonemePerceptionTestUserManual_de.pdf" inside the help directory.
            var langFilename = "PhonemePerceptionTestUserManual_" + GlobalSettings.Language.TwoLetterISOLanguageName + ".pdf";

            try
            {
                // Any exception from opening the localized manual, such as a missing file,
                // triggers the English fallback below.
                Process.Start(Path.Combine(helpDir, langFilename));
            }
            catch (Exception)
            {
                //fall back to english user manual if native language missing
                langFilename = "PhonemePerceptionTestUserManual_en.pdf";
                try
                {
                    Process.Start(Path.Combine(helpDir, langFilename));
                }
                catch (Exception ex)
                {
                    // The user is told only when the English manual also fails to open, through
                    // the exception workflow with an extra translated info key.
                    _exceptionHandlingWorkflowController.ShowMessageWithInfo(ex, "PhonemeTest.UserInterface.General.Workflows.ExceptionAdobeInfo");
                }
            }
        }

        private void ShowWebHelpCommandExecute(object commandParameter)
        {
            try
            {
                // A failure to open the help page is shown to the user and does not propagate out
                // of the command.
                Process.Start("http://www.audiology-vendor.example/phonemetest");
            }
            catch (Exception ex)
            {
                _exceptionHandlingWorkflowController.ShowMessage(ex);
            }
        }

        private void ShowEulaCommandExecute(object commandParameter)
        {
            _viewsController.ShowOverlay(OverlayType.Eula);
        }

        private void ShowAboutCommandExecute(object commandParameter)
        {
            _viewsController.ShowOverlay(OverlayType.About);
        }

        private void StartCalibrationCommandExecute(object obj)
        {
            _viewsController.ShowView(ViewType.Calibration);
        }

        public IRegionManager RegionManager { get; private set; }
        public IEnvironment Environment { get { return _environment; } }
        public IViewsController ViewsController { get { return _viewsController; } }
        public IGlobalSettings GlobalSettings { get; private set; }
        public IUserInterfaceSettings UserInterfaceSettings { get; set; }

        public ISecondScreenInfo SecondScreenInfo { get; private set; }


        public ICommand StartCalibrationCommand { get; private set; }
        public ICommand EditConfigurationCommand { get; private set; }
        public ICommand LoadConfigurationCommand { get; private set; }
        public ICommand ShowUserGuideCommand { get; private set; }
        public ICommand ShowWebHelpCommand { get; private set; }
        public ICommand ShowEulaCommand { get; private set; }
        public ICommand ShowAboutCommand { get; private set; }
        public ICommand ApplicationExitCommand { get; private set; }
        public ICommand SaveLogfilesToDesktopCommand { get; private set; }
        public ICommand LinkForSecondScreenTabletCommand { get; private set; }
        public ICommand EditNotesCommand { get; private set; }
        public ICommand ConfirmEditNotesCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        public Command StatusBarClientClickCommand
        {
            get; 
            private set;
        }

        public Command StatusBarMeasurementClickCommand
        {
            get; 
            private set;
        }

        public Command StatusBarResultsClickCommand
        {
            get; 
            private set;
        }
        
        public ICommand<IPatient> ExportPatientCommand
        {
            get;
            private set;
        }

        ICommand<ISessionEnvelope> _exportSessionCommand;
        public ICommand<ISessionEnvelope> ExportSessionCommand
        {
            get { return _exportSessionCommand; }
            private set
            {
                _exportSessionCommand = value;
            }
        }

        public bool IsInternalInstallation { get; private set; }

        /// <summary>
        /// Defined by negation, so it is true in any view other than session management, including
        /// calibration as well as a running test.
        /// </summary>
        public bool IsSessionRunning
        {
            get
            {
                return !_viewsController.IsSessionManagementActive;
            }
        }

        /// <summary>
        /// False while either the calibrated-sound view or the initial-instruction view is active.
        /// </summary>
        public bool AreTabsVisible
        {
            get
            {
                return !(_viewsController.IsCalibratedSoundActive || _viewsController.IsInitialInstructionActive);
            }
        }

        public bool IsPrintResultsActive {
            get { return _viewsController.IsPrintResultsActive; }
        }

        /// <summary>
        /// IsSaveToGoBackToNoah and IsTestOverviewActive are exact complements, both driven by
        /// IsRunningSessionActive.
        /// </summary>
        public bool IsSaveToGoBackToNoah
        {
            get
            {
                return !_viewsController.IsRunningSessionActive;
            }
        }

        public bool IsTestOverviewActive
        {
            get
            {
                return _viewsController.IsRunningSessionActive;
            }
        }

        public bool IsSessionSelected
        {
            get
            {
                return _sessionManagementService.CurrentSession != null;
            }
        }

        /// <summary>
        /// Returns an empty string, not null, when no session is selected or the session has no
        /// configuration.
        /// </summary>
        public string ConfigurationName
        {
            get
            {
                return _sessionManagementService.CurrentSession != null &&
                       _sessionManagementService.CurrentSession.Session.Configuration != null
                    ? _sessionManagementService.CurrentSession.Session.Configuration.Name
                    : string.Empty;
            }
        }

        public string ApplicationName
        {
            get;
            private set;
        }

        public string ApplicationVersion
        {
            get;
            private set;
        }

        public bool KioskMode
        {
            get
            {
                return _viewsController.KioskMode;
            }
        }

        public bool IsOverlayVisible
        {
            get
            {
                return _viewsController.IsOverlayVisible;
            }
        }

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region private helper methods

        /// <summary>
        /// None of the derived flags store state, so each one must be named here to reach bindings.
        /// Adding or renaming a derived property means updating its string in this list.
        /// ViewsController is raised as well, so bindings that go through it re-read its members.
        /// </summary>
        private void OnCurrentViewOrSessionChanged(object sender, EventArgs eventArgs)
        {
            PropertyChanged.Notify(this, "ConfigurationName");
            PropertyChanged.Notify(this, "IsSessionRunning");
            PropertyChanged.Notify(this, "KioskMode");
            PropertyChanged.Notify(this, "IsOverlayVisible");
            PropertyChanged.Notify(this, "IsSaveToGoBackToNoah");
            PropertyChanged.Notify(this, "IsTestOverviewActive");
            PropertyChanged.Notify(this, "IsSessionSelected");
            PropertyChanged.Notify(this, "ViewsController");
            PropertyChanged.Notify(this, "AreTabsVisible");
            PropertyChanged.Notify(this, "IsPrintResultsActive");
            // Status-bar enablement depends on the same view and patient state, so CanExecute is
            // re-queried on every change.
            this.StatusBarClientClickCommand.RaiseCanExecuteChanged();
            this.StatusBarMeasurementClickCommand.RaiseCanExecuteChanged();
            this.StatusBarResultsClickCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Copies the current session's TestConditions.Settings into SessionNotes and passes this
        /// view model to the EditNotes overlay. A session must be selected, since CurrentSession is
        /// dereferenced without a check.
        /// </summary>
        private void EditNotesCommandExecute(object commandParameter)
        {
            SessionNotes = _sessionManagementService.CurrentSession.Session.TestConditions.Settings;
            _viewsController.ShowOverlay(OverlayType.EditNotes, this);
        }

        /// <summary>
        /// The session is written only on confirm, so until then any edits exist only in
        /// SessionNotes.
        /// </summary>
        private void ConfirmEditNotesCommandExecute(object commandParameter)
        {
            _sessionManagementService.CurrentSession.Session.TestConditions.Settings = SessionNotes;
            _viewsController.HideOverlay();
        }

        /// <summary>
        /// Cancel hides the overlay without writing back. The staged text is overwritten the next
        /// time EditNotes runs.
        /// </summary>
        private void CancelCommandExecute(object commandParameter)
        {
            _viewsController.HideOverlay();
        }
        /// <summary>
        /// Always enabled, because the execute handler decides for each view whether anything
        /// happens.
        /// </summary>
        private bool StatusBarClientClickCommandCanExecute(object arg)
        {
            return true;
        }

        private void StatusBarClientClickCommandExecute(object obj)
        {
            // Execute re-checks CanExecute because a command can be invoked directly, bypassing
            // the UI's enablement.
            if (!StatusBarClientClickCommandCanExecute(obj)) return;

            // From test results this returns to session management. From a running session it
            // marks the client tab as chosen and starts the exit command. In any other view it
            // does nothing.
            if (_viewsController.IsTestResultsActive)
            {
                _viewsController.ShowView(ViewType.SessionManagament);
            }
            else if (_viewsController.IsRunningSessionActive)
            {
                // The tab flags are set before ApplicationExitCommand runs, so they are already on
                // the views controller when that command executes.
                _viewsController.TabClientWasSelected = true;
                _viewsController.TabResultsWasSelected = false;
                ApplicationExitCommand.Execute(null);
            }
        }

        private bool StatusBarMeasurementClickCommandCanExecute(object arg)
        {
            // Enabled during a running session, or whenever a current patient exists.
            return _viewsController.IsRunningSessionActive || (_sessionManagementService != null && _patientManagementService.CurrentPatient != null);
        }

        private void StatusBarMeasurementClickCommandExecute(object obj)
        {
            if (!StatusBarMeasurementClickCommandCanExecute(obj)) return;

            // When running in Noah this only returns from test results to the Noah new-session
            // screen; it never offers the standalone new-session overlay.
            if (_environment.IsRunningInNoah)
            {
                if (_viewsController.IsTestResultsActive)
                {
                    _viewsController.ShowView(ViewType.SessionManagament);
                }
            }
            else if (_sessionManagementService != null && _patientManagementService.CurrentPatient != null)
            {
                // Outside IsRunningInNoah mode, a current patient opens the TestConditions
                // overlay. With a running session but no patient the command is enabled yet does
                // nothing, as it also does in IsRunningInNoah mode during a running session.
                _viewsController.ShowOverlay(OverlayType.TestConditions);
            }
        }

        private bool StatusBarResultsClickCommandCanExecute(object arg)
        {
            // Needs one of three views active and a current patient. For example, calibration
            // stays disabled even when a patient is selected.
            return (_viewsController.IsTestResultsActive || _viewsController.IsSessionManagementActive || _viewsController.IsRunningSessionActive) && (_sessionManagementService != null && _patientManagementService.CurrentPatient != null);
        }

        private void StatusBarResultsClickCommandExecute(object obj)
        {
            if (!StatusBarResultsClickCommandCanExecute(obj)) return;

            // Session management switches to test results, and a running session flags the results
            // tab and starts the exit command. When test results is already showing, the command
            // is enabled but changes nothing.
            if (_viewsController.IsSessionManagementActive)
            {
                _viewsController.ShowView(ViewType.TestResults);
            }
            else if (_viewsController.IsRunningSessionActive)
            {
                _viewsController.TabResultsWasSelected = true;
                _viewsController.TabClientWasSelected = false;
                ApplicationExitCommand.Execute(null);
            }
        }

        /// <summary>
        /// Staging copy of the notes, filled by EditNotesCommandExecute and written back by
        /// ConfirmEditNotesCommandExecute.
        /// </summary>
        public string SessionNotes
        {
            get;
            set;
        }

        #endregion
    }
}
