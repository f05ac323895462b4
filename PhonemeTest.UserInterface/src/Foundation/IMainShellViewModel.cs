using System.ComponentModel;
using Norlebex.Core.Presentation.Commands;
using Norlebex.Core.Presentation.Composite;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.UserInterface.Infrastructure;
using System.Windows.Input;

namespace Norlebex.PhonemeTest.UserInterface.Foundation
{
    /// <summary>
    /// View model of the main window, holding menu commands, status bar actions, session state and
    /// application information.
    /// </summary>
    internal interface IMainShellViewModel : INotifyPropertyChanged
    {
        IRegionManager RegionManager { get; }

        IEnvironment Environment { get; }

        ApplicationServices.Views.IViewsController ViewsController { get; }

        IGlobalSettings GlobalSettings { get; }

        IUserInterfaceSettings UserInterfaceSettings { get; set; }

        ISecondScreenInfo SecondScreenInfo { get; }

        ICommand StartCalibrationCommand { get; }

        ICommand ShowUserGuideCommand { get; }

        ICommand ShowWebHelpCommand { get; }

        ICommand ShowEulaCommand { get; }

        ICommand ShowAboutCommand { get; }

        ICommand EditConfigurationCommand { get; }

        ICommand LoadConfigurationCommand { get; }

        ICommand ApplicationExitCommand { get; }

        ICommand SaveLogfilesToDesktopCommand { get; }

        ICommand LinkForSecondScreenTabletCommand { get; }

        ICommand EditNotesCommand { get; }

        ICommand ConfirmEditNotesCommand { get; }

        ICommand CancelCommand { get; }

        /// <summary>
        /// Status bar commands are Command rather than ICommand, so their CanExecute state can be
        /// driven by the view model.
        /// </summary>
        Command StatusBarClientClickCommand { get; }

        Command StatusBarMeasurementClickCommand { get; }

        Command StatusBarResultsClickCommand { get; }

        /// <summary>Export patient</summary>
        ICommand<IPatient> ExportPatientCommand { get; }

        /// <summary>Export session</summary>
        ICommand<ISessionEnvelope> ExportSessionCommand { get; }

        /// <summary>
        /// Shell-level flags the view binds to for visibility and enabled state.
        /// </summary>
        bool IsInternalInstallation { get; }

        bool IsSessionRunning { get; }

        bool IsSaveToGoBackToNoah { get; }

        bool IsTestOverviewActive { get; }

        /// <summary>
        /// Debug: This shows if a session is selected globally, used for the session-tab-header converter
        /// </summary>
        bool IsSessionSelected { get; }

        /// <summary>
        /// True if tab control should be exited entirely, so no test status or session tabs should be visible
        /// </summary>
        bool AreTabsVisible { get; }

        bool IsPrintResultsActive { get; }

        string ConfigurationName { get; }

        /// <summary>
        /// stores the application name
        /// </summary>
        string ApplicationName { get; }

        /// <summary>
        /// Gets the application version
        /// </summary>
        string ApplicationVersion { get; }

        /// <summary>
        /// Notes of the current session, changed through EditNotesCommand and committed by
        /// ConfirmEditNotesCommand or dropped by CancelCommand.
        /// </summary>
        string SessionNotes { get; set; }

        /// <summary>
        /// When set, the view can restrict what the user may leave or open.
        /// </summary>
        bool KioskMode { get; }

        bool IsOverlayVisible { get; }
    }
}
