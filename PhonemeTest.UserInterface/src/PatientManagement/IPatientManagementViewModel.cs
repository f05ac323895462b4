using Norlebex.Core.Presentation.Collections;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.Domain.Session;
using System.ComponentModel;
using System.Windows.Input;

namespace Norlebex.PhonemeTest.UserInterface.PatientManagement
{
    /// <summary>Patient management view model interface definition</summary>
    public interface IPatientManagementViewModel : INotifyPropertyChanged
    {
        #region Definition of commands

        /// <summary>Create new patient</summary>
        ICommand CreatePatientCommand { get; }

        /// <summary>Delete selected patient</summary>
        ICommand DeletePatientCommand { get; }

        /// <summary>Edit selected patient</summary>
        ICommand EditPatientCommand { get; }

        /// <summary>Export selected patient</summary>
        ICommand<IPatient> ExportPatientCommand { get; }

        /// <summary>Import new patient</summary>
        ICommand ImportPatientCommand { get; }

        /// <summary>Starts the session</summary>
        ICommand CreateAndStartSessionCommand { get; }

        /// <summary>Delete selected test result</summary>
        ICommand DeleteSessionCommand { get; }

        /// <summary>Export selected test result</summary>
        ICommand<ISessionEnvelope> ExportSessionCommand { get; }

        /// <summary>Shows the result tab</summary>
        ICommand StartTestResultsCommand { get; }

        #endregion

        #region Definition of properties

        /// <summary>
        /// Gets or sets the entered search text, which is used to filter the patient list
        /// </summary>
        string SearchText { get; set; }

        /// <summary>
        /// Returns true if the application is running inside Noah (true as soon as the application is started with a Noah command line parameter)
        /// </summary>
        bool IsRunningInNoah { get; }

        /// <summary>
        /// The naming rule is suppressed on purpose so the property keeps this name.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "Needed")]
        bool IsPatientSelected { get; }

        /// <summary>
        /// Patient list filtered by SearchText.
        /// </summary>
        ICollectionView<IPatient> PatientList { get; }

        /// <summary>
        /// Returns the current TestResult object
        /// </summary>
        ITestResultInfo CurrentTestResult { get; }

        /// <summary>
        /// Global settings
        /// </summary>
        IGlobalSettings GlobalSettings { get; }

        /// <summary>
        /// User interface settings
        /// </summary>
        IUserInterfaceSettings UserInterfaceSettings { get; }

        bool IsInternalInstallation { get; }

        /// <summary>
        /// Selects the given result as the first of two sessions, so two sessions can be shown
        /// together.
        /// </summary>
        ICommand<ITestResultInfo> SelectFirstSessionCommand { get; }

        /// <summary>
        /// Selects the given result as the second of the two sessions.
        /// </summary>
        ICommand<ITestResultInfo> SelectSecondSessionCommand { get; }

        #endregion
    }

    /// <summary>
    /// Language codes as three-letter identifiers; the comment on each item gives the language it
    /// stands for.
    /// </summary>
    public enum Language
    {
        CHS,    // Chinese (Simplified)
        CHT,    // Chinese (Traditional)
        DAN,    // Danish
        DEU,    // German
        ENU,    // English
        ESN,    // Spanish (Spain)
        FRA,    // French
        ITA,    // Italian
        JPN,    // Japanese
        KOR,    // Korean
        NLD,    // Dutch
        NOR,    // Norwegian
        PLK,    // Polish
        PTB,    // Brazilian Portugese
        RUS,    // Russian
        SVE     // Swedish
    }
}
