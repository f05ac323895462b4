using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.Custom;
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.UserInterface.TestResultsPreview
{
    /// <summary>
    /// Interface definition for the test results preview view model.
    /// </summary>
    internal interface ITestResultsPreviewViewModel
    {
        /// <summary>
        /// Command to close the window.
        /// </summary>
        Command CancelCommand { get; }

        /// <summary>
        /// Command to show confusion matrix.
        /// </summary>
        Command ShowConfusionMatrixCommand { get; }

        /// <summary>
        /// Currently selected printable version (one line) of the test result overview.
        /// </summary>
        ITestResultInfo SelectedTestResult { get; }

        /// <summary>
        /// Threshold levels for bar graph control.
        /// </summary>
        IEnumerable<ThresholdLevel> ThresholdLevels { get; }

        #region Results Highlighting

        /// <summary>
        /// True, if nothing should be highlighted in the visualized results.
        /// </summary>
        bool IsNothingHighlighted { get;  }

        /// <summary>
        /// True when detection results should be highlighted.
        /// </summary>
        bool IsDetectionHighlighted { get; }

        /// <summary>
        /// True when distinction results should be highlighted.
        /// </summary>
        bool IsDistinctionHighlighted { get; }


        /// <summary>
        /// True when recognition results should be highlighted.
        /// </summary>
        bool IsRecognitionHighlighted { get; }

        #endregion
    }
}
