using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Controls
{
    /// <summary>
    /// Test Result Information additional Content Control
    /// </summary>
    public class TestResultInfoControl : Control
    {
        #region Statics

        /// <summary> ResultsBrush property </summary>
        public static readonly DependencyProperty ResultsBrushProperty = DependencyProperty.Register("ResultsBrush", typeof(Brush), typeof(TestResultInfoControl), new PropertyMetadata(null));

        /// <summary> First ResultType is selected</summary>
        public static readonly DependencyProperty IsFirstSelectedProperty = DependencyProperty.Register("IsFirstSelected", typeof(bool), typeof(TestResultInfoControl), new PropertyMetadata(false));

        /// <summary> Second ResultType is selected (Distinction of Correct-Consonant-Ration and positional energy distribution)</summary>
        public static readonly DependencyProperty IsSecondSelectedProperty = DependencyProperty.Register("IsSecondSelected", typeof(bool), typeof(TestResultInfoControl), new PropertyMetadata(false));

        /// <summary> ResultType list is selectable </summary>
        public static readonly DependencyProperty IsSelectableListProperty = DependencyProperty.Register("IsSelectableList", typeof(bool), typeof(TestResultInfoControl), new PropertyMetadata(false));

        /// <summary> Show distinction measurement details</summary>
        public static readonly DependencyProperty ShowDistinctionDetailProperty = DependencyProperty.Register("ShowDistinctionDetail", typeof(bool), typeof(TestResultInfoControl), new PropertyMetadata(false));

        /// <summary> ControlBorderBrush property</summary>
        public static readonly DependencyProperty ControlBorderBrushProperty = DependencyProperty.Register("ControlBorderBrush", typeof(Brush), typeof(TestResultInfoControl), new PropertyMetadata(null));

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the ResultsBrush.
        /// </summary>
        public Brush ResultsBrush
        {
            // Defaults to null, so whatever the template paints with this brush stays unpainted
            // until it is set.
            get => (Brush)GetValue(ResultsBrushProperty);
            set => SetValue(ResultsBrushProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is first selected.
        /// </summary>
        public bool IsFirstSelected
        {
            // IsFirstSelected and IsSecondSelected are separate flags; this class never clears one
            // when the other is set.
            get => (bool)GetValue(IsFirstSelectedProperty);
            set => SetValue(IsFirstSelectedProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is second selected.
        /// </summary>
        public bool IsSecondSelected
        {
            // Defaults to false, like IsFirstSelected.
            get => (bool) GetValue(IsSecondSelectedProperty);
            set => SetValue(IsSecondSelectedProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selectable list.
        /// </summary>
        public bool IsSelectableList
        {
            // Defaults to false, so the result type list is not selectable unless enabled.
            get => (bool)GetValue(IsSelectableListProperty);
            set => SetValue(IsSelectableListProperty, value);
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether [show distinction detail].
        /// </summary>
        public bool ShowDistinctionDetail
        {
            // This property is registered on this control separately from the one of the same name
            // on TestResultsControl; each must be bound on its own.
            get => (bool) GetValue(ShowDistinctionDetailProperty);
            set => SetValue(ShowDistinctionDetailProperty, value);
        }

        /// <summary>
        /// Gets or sets the ControlBorderBrush.
        /// </summary>
        /// <value>The control border brush.</value>
        public Brush ControlBorderBrush
        {
            // Defaults to null, like ResultsBrush.
            get => (Brush)GetValue(ControlBorderBrushProperty);
            set => SetValue(ControlBorderBrushProperty, value);
        }

        #endregion

    }
}
