/*
 * Backs the test-results screen. It holds a first selected session, an optional second session for
 * comparison, and a results list limited to the first session's patient and sorted newest first.
 * Commands select either session, open the comparison list, print the first session's report in a
 * chosen language, show the confusion-matrix overlay for both sessions, or return to session
 * management. Each change made through these commands raises PropertyChanged by name, so bound
 * views refresh.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Norlebex.PhonemeTest.ApplicationServices.Reporting;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.TestResults;
using Norlebex.Core;
using Norlebex.Core.Presentation.Collections;
using Norlebex.Core.Presentation.Commands;
using Norlebex.Core.Presentation.Localization;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.Custom;
using Norlebex.PhonemeTest.UserInterface.ConfusionMatrix;

namespace Norlebex.PhonemeTest.UserInterface.TestResult
{
	public class TestResultsViewModel : ITestResultsViewModel, INotifyPropertyChanged
	{
        private readonly IViewsController _viewsController;

        public TestResultsViewModel(
            ITestResultsService testResultsService,
            ITranslationManager translationManager,
            IGlobalSettings globalSettings,
            IPrintReportService printReportService, 
            IViewsController viewsController )
		{
			// The results service and the print service are used only within this constructor, so
			// they are checked but not stored.
			Guard.ArgumentNotNull(testResultsService, "testResultsService");
			TranslationManager = Guard.ArgumentNotNull(translationManager, "translationManager");
			GlobalSettings = Guard.ArgumentNotNull(globalSettings, "globalSettings");
			Guard.ArgumentNotNull(printReportService, "printReportService");

            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");

            CurrentTestResult = testResultsService.CurrentTestResult;
			// The first session is set before the filtered view is created, so the patient filter
			// has a selection to compare against; a null current result makes the filter reject
			// every entry.
			SelectFirstSession(testResultsService.CurrentTestResult);

		    TestResults = new ListCollectionView<ITestResultInfo>(testResultsService.TestResults)
		        {
		            Filter = FilterTestResultsByPatient
		        };

		    // The sort names its property as a string, so it must match the property name on the
		    // result items; newer sessions come first.
		    TestResults.SortDescriptions.Add(new SortDescription("SessionCreationDate", ListSortDirection.Descending));

			FinishCommand = new Command(x => _viewsController.ShowView(ViewType.SessionManagament));
			SelectFirstSessionCommand = new Command<ITestResultInfo>(SelectFirstSession);
			SelectSecondSessionCommand = new Command<ITestResultInfo>(SelectSecondSession);
			PrintCommand = new CommandDecorator<IPrintReportData, CultureInfo>(printReportService.PrintSessionReportCommand, PrintReportDataWrapper);
		    ShowConfusionMatrixCommand = new Command(ShowConfusionMatrixCommandExecute);
            OpenListForCompareCommand = new Command(OpenListForCompareCommandExecute);
		}

		public IGlobalSettings GlobalSettings { get; private set; }
		/// <summary>
		/// Rebuilds the list of every ThresholdLevel value on each read.
		/// </summary>
		public IEnumerable<ThresholdLevel> ThresholdLevels { get { return from object a in System.Enum.GetValues(typeof(ThresholdLevel)) select (ThresholdLevel)a; } }

	    public ICommand ShowConfusionMatrixCommand { get; private set; }
        public ICommand FinishCommand { get; private set; }
		public ICommand<CultureInfo> PrintCommand { get; private set; }
		public ICommand<ITestResultInfo> SelectFirstSessionCommand { get; private set; }
		public ICommand<ITestResultInfo> SelectSecondSessionCommand { get; private set; }
        public ICommand OpenListForCompareCommand { get; private set; }

		public ITestResultInfo SelectedFirstTestResult { get; private set; }
		/// <summary>
		/// Unlike the first session, this setter is public; assigning it directly raises no change
		/// notification.
		/// </summary>
		public ITestResultInfo SelectedSecondTestResult { get; set; }

	    public bool IsExpanderSessionsExpanded { get; set; }

        public ICollectionView<ITestResultInfo> TestResults { get; private set; }
		public ITestResultInfo CurrentTestResult { get; private set; }

	    public ITranslationManager TranslationManager { get; private set; }

		/// <summary>
		/// SelectedFirstTestResult is read at call time, so the report follows the current first
		/// selection, not the one set at construction.
		/// </summary>
		private IPrintReportData PrintReportDataWrapper(CultureInfo selectedLanguage)
		{
			return new PrintReportData { Language = selectedLanguage, TestResult = SelectedFirstTestResult };
		}

		private void SelectFirstSession(ITestResultInfo testResult)
        {
			SelectedFirstTestResult = testResult;
            // Both selection commands also collapse the sessions expander.
            IsExpanderSessionsExpanded = false;
			OnPropertyChanged("SelectedFirstTestResult");
            OnPropertyChanged("IsExpanderSessionsExpanded");
		}

        private void SelectSecondSession(ITestResultInfo testResult)
        {
            // Choosing the same result again clears the second session, compared by reference. For
            // example, choosing A sets A, choosing A again sets null, and then choosing B sets B.
            SelectedSecondTestResult = SelectedSecondTestResult == testResult ? null : testResult;
            IsExpanderSessionsExpanded = false;
            OnPropertyChanged("SelectedSecondTestResult");
            OnPropertyChanged("IsExpanderSessionsExpanded");
        }

		private bool FilterTestResultsByPatient(object o)
		{
			// An item that is not an ITestResultInfo throws on the cast; with no first selection,
			// no item passes, and otherwise items match on Patient.Id through Equals.
			ITestResultInfo testResult = (ITestResultInfo) o;
			return SelectedFirstTestResult != null && testResult.Patient.Id.Equals(SelectedFirstTestResult.Patient.Id);
		}

        private void ShowConfusionMatrixCommandExecute(object obj)
        {
            // The second session may be null and is passed on as it is.
            _viewsController.ShowOverlay(OverlayType.ConfustionMatrix, new ConfusionMatrixViewModel(_viewsController, SelectedFirstTestResult, SelectedSecondTestResult));
        }

        private void OpenListForCompareCommandExecute(object obj)
        {
            IsExpanderSessionsExpanded = true;
            OnPropertyChanged("IsExpanderSessionsExpanded");
        }

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// CallerMemberName would supply the caller's name, but every call in this class passes the
		/// property name explicitly.
		/// </summary>
		[NotifyPropertyChangedInvocator("propertyName")]
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
