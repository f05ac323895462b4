using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Controls
{
    /// <summary>
    /// TestResultsControl.
    /// </summary>
    public class TestResultsControl : Control
    {
        #region Statics

        /// <summary>The results brush property.</summary>
        public static readonly DependencyProperty ResultsBrushProperty = DependencyProperty.Register("ResultsBrush", typeof(Brush), typeof(TestResultsControl), new PropertyMetadata(null));

        /// <summary>The control border brush property.</summary>
        public static readonly DependencyProperty ControlBorderBrushProperty = DependencyProperty.Register("ControlBorderBrush", typeof(Brush), typeof(TestResultsControl), new PropertyMetadata(null));

        /// <summary>The recognition result visibility property.</summary>
        public static readonly DependencyProperty RecognitionResultVisibilityProperty = DependencyProperty.Register("RecognitionResultVisibility", typeof(Visibility), typeof(TestResultsControl), new PropertyMetadata(Visibility.Visible));

        /// <summary>The distinction result visibility property.</summary>
        public static readonly DependencyProperty DistinctionResultVisibilityProperty = DependencyProperty.Register("DistinctionResultVisibility", typeof(Visibility), typeof(TestResultsControl), new PropertyMetadata(Visibility.Visible));

        /// <summary>The show distinction detail property.</summary>
        public static readonly DependencyProperty ShowDistinctionDetailProperty = DependencyProperty.Register("ShowDistinctionDetail", typeof(bool), typeof(TestResultsControl), new PropertyMetadata(false));

        /// <summary>The show legend property.</summary>
        public static readonly DependencyProperty ShowLegendProperty = DependencyProperty.Register("ShowLegend", typeof(bool), typeof(TestResultsControl), new PropertyMetadata(true));

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the ResultsBrush.
        /// </summary>
        public Brush ResultsBrush
        {
            // This property is registered on TestResultsControl, separately from the same-named
            // brush on TestResultInfoControl.
            get => (Brush)GetValue(ResultsBrushProperty);
            set => SetValue(ResultsBrushProperty, value);
        }

        /// <summary>
        /// Gets or sets the ControlBorderBrush.
        /// </summary>
        public Brush ControlBorderBrush
        {
            // Defaults to null, so no border brush applies until one is set.
            get => (Brush)GetValue(ControlBorderBrushProperty);
            set => SetValue(ControlBorderBrushProperty, value);
        }

        /// <summary>
        /// Gets or sets the RecognitionResultVisibility.
        /// </summary>
        public Visibility RecognitionResultVisibility
        {
            // Defaults to Visible rather than Collapsed, so the recognition result shows unless
            // hidden explicitly.
            get => (Visibility)GetValue(RecognitionResultVisibilityProperty);
            set => SetValue(RecognitionResultVisibilityProperty, value);
        }

        /// <summary>
        /// Gets or sets the DistinctionResultVisibility.
        /// </summary>
        /// <value>The distinction result visibility.</value>
        public Visibility DistinctionResultVisibility
        {
            // Also defaults to Visible, so both result sections show when neither visibility is
            // bound.
            get => (Visibility)GetValue(DistinctionResultVisibilityProperty);
            set => SetValue(DistinctionResultVisibilityProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show distinction detail].
        /// </summary>
        public bool ShowDistinctionDetail
        {
            // Defaults to false, so distinction details stay hidden unless requested.
            get => (bool)GetValue(ShowDistinctionDetailProperty);
            set => SetValue(ShowDistinctionDetailProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show legend].
        /// </summary>
        public bool ShowLegend
        {
            // Defaults to true, unlike the other flags here, so the legend is shown unless turned
            // off.
            get => (bool)GetValue(ShowLegendProperty);
            set => SetValue(ShowLegendProperty, value);
        }
        #endregion
    }
}
