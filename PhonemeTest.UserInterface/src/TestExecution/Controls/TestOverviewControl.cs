using System.Windows;
using System.Windows.Controls;


namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Controls
{
    /// <summary>
    /// Control displaying one overview row representing a test
    /// </summary>
    public class TestOverviewControl : ContentControl
    {
        #region statics

        /// <summary>Template for the TextBlock to show the TestTitle</summary>
        public static readonly DependencyProperty TitleTextBlockTemplateProperty = DependencyProperty.Register("TitleTextBlockTemplate", typeof(DataTemplate), typeof(TestOverviewControl), new PropertyMetadata(null));

        /// <summary>Template for the Buttons to start the (sub-)test</summary>
        public static readonly DependencyProperty StartButtonsTemplateProperty = DependencyProperty.Register("StartButtonsTemplate", typeof(DataTemplate), typeof(TestOverviewControl), new PropertyMetadata(null));

        /// <summary>Template for the RadioButtons for switching between the tests</summary>
        public static readonly DependencyProperty RadioButtonsTemplateProperty = DependencyProperty.Register("RadioButtonsTemplate", typeof(DataTemplate), typeof(TestOverviewControl), new PropertyMetadata(null));

        /// <summary>Template to show to indicate that test has completed</summary>
        public static readonly DependencyProperty TestDoneTemplateProperty = DependencyProperty.Register("TestDoneTemplate", typeof(DataTemplate), typeof(TestOverviewControl), new PropertyMetadata(null));

        /// <summary>Template to show to indicate that test has not started or that test is paused</summary>
        public static readonly DependencyProperty TestPartiallyDoneTemplateProperty = DependencyProperty.Register("TestPartiallyDoneTemplate", typeof(DataTemplate), typeof(TestOverviewControl), new PropertyMetadata(null));

        /// <summary>Template for the TimeSpan to show the test expected duration</summary>
        public static readonly DependencyProperty TestTimeTemplateProperty = DependencyProperty.Register("TestTimeTemplate", typeof(DataTemplate), typeof(TestOverviewControl), new PropertyMetadata(null));

        /// <summary>Status information for the overview control on the left side</summary>
        public static readonly DependencyProperty ShortTestDescriptionProperty = DependencyProperty.Register("ShortTestDescription", typeof(string), typeof(TestOverviewControl), new PropertyMetadata(null));

        /// <summary>DependencyProperty for additional information for the overview control on the demo center screen</summary>
        public static readonly DependencyProperty DetailTestDescriptionProperty = DependencyProperty.Register("DetailTestDescription", typeof(string), typeof(TestOverviewControl), new PropertyMetadata(null));

        /// <summary>Result template</summary>
        public static readonly DependencyProperty TestResultTemplateProperty = DependencyProperty.Register("TestResultTemplate", typeof(DataTemplate), typeof(TestOverviewControl), new PropertyMetadata(null));

        /// <summary>Bool visibility property if the test is finished</summary>
        public static readonly DependencyProperty IsTestFinishedProperty = DependencyProperty.Register("IsTestFinished", typeof(bool), typeof(TestOverviewControl), new PropertyMetadata(false));

        /// <summary>Property if the first sequence of a testcase has finished</summary>
        public static readonly DependencyProperty IsFirstSequenceFinishedProperty = DependencyProperty.Register("IsFirstSequenceFinished", typeof(bool), typeof(TestOverviewControl), new PropertyMetadata(false));

        /// <summary>Bool visibility property if the test is marked for non applicability</summary>
        public static readonly DependencyProperty IsNotApplicableProperty = DependencyProperty.Register("IsNotApplicable", typeof(bool), typeof(TestOverviewControl), new PropertyMetadata(false));

        /// <summary>Marked check if the test is currently visited and _not_ paused</summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(TestOverviewControl), new PropertyMetadata(false));

        /// <summary>Marked check if the test is _not_ currently visited and so _not_ paused</summary>
        public static readonly DependencyProperty IsInActiveProperty = DependencyProperty.Register("IsInActive", typeof(bool), typeof(TestOverviewControl), new PropertyMetadata(false));

        /// <summary>DependencyProperty for the an unexpandable information about the expandable instruction- or the paused-image</summary>
        public static readonly DependencyProperty UnExpandableInstructionTemplateProperty = DependencyProperty.Register("UnExpandableInstructionTemplate", typeof(DataTemplate), typeof(TestOverviewControl), new PropertyMetadata(null));
        
        /// <summary>Flag to indicate that we want to show additional test informations.</summary>
        public static readonly DependencyProperty ShowAdditionalInfosProperty = DependencyProperty.Register("ShowAdditionalInfos", typeof(bool), typeof(TestOverviewControl), new PropertyMetadata(false));

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the TitleTextBlockTemplate.
        /// </summary>
        public DataTemplate TitleTextBlockTemplate
        {
            // The wrapper goes through GetValue and SetValue only, so a binding, style or template
            // that sets the property directly never runs added code here; put side effects in
            // property metadata instead.
            get => (DataTemplate)GetValue(TitleTextBlockTemplateProperty);
            set => SetValue(TitleTextBlockTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets the StartButtonsTemplate.
        /// </summary>
        public DataTemplate StartButtonsTemplate
        {
            // Unset templates stay null because every template property on this control is
            // registered with a null default.
            get => (DataTemplate)GetValue(StartButtonsTemplateProperty);
            set => SetValue(StartButtonsTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets the RadioButtonsTemplate.
        /// </summary>
        public DataTemplate RadioButtonsTemplate
        {
            // The value is whatever DataTemplate the styles or bindings supply; this class applies
            // no template of its own.
            get => (DataTemplate)GetValue(RadioButtonsTemplateProperty);
            set => SetValue(RadioButtonsTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets the TestDoneTemplate.
        /// </summary>
        public DataTemplate TestDoneTemplate
        {
            // Shown for a finished test; which of this and TestPartiallyDoneTemplate appears is
            // decided by the control template, not here.
            get => (DataTemplate)GetValue(TestDoneTemplateProperty);
            set => SetValue(TestDoneTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets the TestPartiallyDoneTemplate.
        /// </summary>
        public DataTemplate TestPartiallyDoneTemplate
        {
            // Covers both the not-yet-started and the paused state, so the template cannot tell
            // those two apart from this property alone.
            get => (DataTemplate)GetValue(TestPartiallyDoneTemplateProperty);
            set => SetValue(TestPartiallyDoneTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets the TestTimeTemplate.
        /// </summary>
        public DataTemplate TestTimeTemplate
        {
            // Holds the DataTemplate for the expected duration; the duration value itself is not
            // stored on this control.
            get => (DataTemplate)GetValue(TestTimeTemplateProperty);
            set => SetValue(TestTimeTemplateProperty, value);
        }

        /// <summary>Status information for the overview control on the left side</summary>
        public string ShortTestDescription
        {
            // Null by default, so a binding that never resolves leaves this text empty rather than
            // showing a placeholder.
            get => (string)GetValue(ShortTestDescriptionProperty);
            set => SetValue(ShortTestDescriptionProperty, value);
        }

        /// <summary>Additional information for the overview control on the demo center screen</summary>
        public string DetailTestDescription
        {
            // Also defaults to null; nothing here ties it to ShortTestDescription, and each must
            // be bound on its own.
            get => (string)GetValue(DetailTestDescriptionProperty);
            set => SetValue(DetailTestDescriptionProperty, value);
        }

        /// <summary>
        /// Gets or sets the TestResultTemplate.
        /// </summary>
        public DataTemplate TestResultTemplate
        {
            // Like the other templates it defaults to null until a style or binding supplies one.
            get => (DataTemplate)GetValue(TestResultTemplateProperty);
            set => SetValue(TestResultTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets the IsTestFinished.
        /// </summary>
        public bool IsTestFinished
        {
            // Defaults to false, so an unbound row appears unfinished.
            get => (bool)GetValue(IsTestFinishedProperty);
            set => SetValue(IsTestFinishedProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is first sequence finished.
        /// </summary>
        public bool IsFirstSequenceFinished
        {
            // Kept apart from IsTestFinished; the two can differ, for example when only the first
            // sequence has completed.
            get => (bool)GetValue(IsFirstSequenceFinishedProperty);
            set => SetValue(IsFirstSequenceFinishedProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is not applicable.
        /// </summary>
        public bool IsNotApplicable
        {
            // Defaults to false; nothing here resets IsTestFinished or the other flags when it is
            // set.
            get => (bool)GetValue(IsNotApplicableProperty);
            set => SetValue(IsNotApplicableProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        public bool IsActive
        {
            // IsActive and IsInActive are independent properties; nothing here keeps one the
            // negation of the other, so both can be true or both false at once.
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is in active.
        /// </summary>
        public bool IsInActive
        {
            // Set this on its own whenever IsActive changes, because it is never derived from
            // IsActive.
            get => (bool) GetValue(IsInActiveProperty);
            set => SetValue(IsInActiveProperty, value);
        }

        /// <summary>
        /// Gets or sets the unexpandable instruction template.
        /// </summary>
        public DataTemplate UnExpandableInstructionTemplate
        {
            // Another template property with a null default, set from outside like the rest.
            get => (DataTemplate)GetValue(UnExpandableInstructionTemplateProperty);
            set => SetValue(UnExpandableInstructionTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show additional infos].
        /// </summary>
        /// <value><c>true</c> if [show additional infos]; otherwise, <c>false</c>.</value>
        public bool ShowAdditionalInfos
        {
            // Defaults to false, so additional information stays hidden unless it is turned on
            // explicitly.
            get => (bool) GetValue(ShowAdditionalInfosProperty);
            set => SetValue(ShowAdditionalInfosProperty, value);
        }

        #endregion
    }
}
