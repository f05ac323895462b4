/*
 * Backs an overlay that previews the current test result. It mirrors the results service's current
 * result and lists the threshold levels. It also flags which test type the views controller names
 * as relevant for results. Cancel hides the overlay, and the confusion-matrix command opens a
 * matrix overlay for the selected result alone.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.Custom;
using Norlebex.PhonemeTest.UserInterface.ConfusionMatrix;

namespace Norlebex.PhonemeTest.UserInterface.TestResultsPreview
{
    public class TestResultsPreviewViewModel : ITestResultsPreviewViewModel, INotifyPropertyChanged
    {
        private readonly IViewsController _viewsController;
        private readonly ITestResultsService _testResultsService;

        public TestResultsPreviewViewModel(IViewsController viewsController,
                                            ITestResultsService testResultsService)
        {
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            _testResultsService = Guard.ArgumentNotNull(testResultsService, "testResultsService");

            // Subscribing before the current result is read means that a change raised after this
            // point is still picked up.
            testResultsService.CurrentTestResultChanged += OnCurrentTestResultChanged;

            // The selected result is refreshed on change, and a property change is raised so a
            // bound view shows the new value.
            SelectedTestResult = testResultsService.CurrentTestResult;

            CancelCommand = new Command(CancelCommandExecute);
            ShowConfusionMatrixCommand = new Command(ShowConfusionMatrixCommandExecute);

            // The levels are built once into a list, so ThresholdLevels returns the same list on
            // every read.
            var levels = from object a in System.Enum.GetValues(typeof(ThresholdLevel)) select (ThresholdLevel)a;

            ThresholdLevels = new List<ThresholdLevel>(levels);

            // Exactly one flag becomes true. Any view type other than the three tests sets
            // IsNothingHighlighted. The flags are set only here and raise no notification, so they
            // keep the value that RelevantTestForResults had at construction.
            switch (_viewsController.RelevantTestForResults)
            {
                case ViewType.Detection:
                        IsDetectionHighlighted = true;
                    break;
                case ViewType.Distinction:
                        IsDistinctionHighlighted = true;
                    break;
                case ViewType.Recognition:
                        IsRecognitionHighlighted = true;
                    break;
                default:
                    IsNothingHighlighted = true;
                    break;

            }
        }

        private void OnCurrentTestResultChanged(object sender, EventArgs<ITestResultInfo> e)
        {
            // The handler reads the service's property again instead of using the event arguments.
            SelectedTestResult = _testResultsService.CurrentTestResult;
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs("SelectedTestResult"));
            }
        }

        private void CancelCommandExecute(object obj)
        {
            _viewsController.HideOverlay();
        }

        private void ShowConfusionMatrixCommandExecute(object obj)
        {
            // Passing null as the second result asks for a single-session matrix.
            _viewsController.ShowOverlay(OverlayType.ConfustionMatrix, new ConfusionMatrixViewModel(_viewsController, SelectedTestResult, null));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Command CancelCommand { get; private set; }
        public Command ShowConfusionMatrixCommand { get; private set; }
        public ITestResultInfo SelectedTestResult { get; private set; }
        public IEnumerable<ThresholdLevel> ThresholdLevels { get; private set; }
        public bool IsNothingHighlighted { get; private set; }
        public bool IsDetectionHighlighted { get; private set; }
        public bool IsDistinctionHighlighted { get; private set; }
        public bool IsRecognitionHighlighted { get; private set; }
    }
}
