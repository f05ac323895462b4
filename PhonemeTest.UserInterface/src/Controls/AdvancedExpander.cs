using System.Windows;
using System.Windows.Controls;


namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    /// <summary>
    /// Extended WPF native expander with support for a header when closed, different from the one when open.
    /// Useful for indicating the change of header name when toggled (a la tabs).
    /// Setting <see cref="ClosedHeader"/> overrules the usage of the <see cref="Expander.Header"/> tag.
    /// </summary>
    public class AdvancedExpander : Expander
    {
        #region Dependency Properties
        /// <summary>
        /// Backing field of <see cref="ClosedHeader"/>.
        /// </summary>
        public static readonly DependencyProperty ClosedHeaderProperty = DependencyProperty.Register(
            "ClosedHeader", typeof(object), typeof(AdvancedExpander),  new PropertyMetadata(null, OnClosedHeaderChanged));

        /// <summary>
        /// Backing field of @see cref="OpenHeader"/>.
        /// </summary>
        public static readonly DependencyProperty OpenHeaderProperty = DependencyProperty.Register("OpenHeader", typeof(object), 
            typeof(AdvancedExpander), new PropertyMetadata(null));

        /// <summary>
        /// Backing field of @see cref="FocusControlAfterToggleButtonClick"/>.
        /// </summary>
        public static readonly DependencyProperty FocusControlAfterToggleButtonClickProperty = DependencyProperty.Register("FocusControlAfterToggleButtonClick",
                                typeof(FrameworkElement), typeof(AdvancedExpander), new PropertyMetadata(null));
        #endregion Dependency Properties
        #region Header Properties

        /// <summary>
        /// Writes the new value straight into Header, whether the expander is open or closed. A
        /// null value clears Header. OnExpanded replaces it with OpenHeader on the next expansion,
        /// if one is set.
        /// </summary>
        private static void OnClosedHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var expander = (AdvancedExpander)d;
            expander.Header = e.NewValue;
        }

        /// <summary>
        /// Content to be displayed when the control is closed.
        /// When not set the <see cref="HeaderedContentControl.Header"/> property is used.
        /// </summary>
        public object ClosedHeader { private get { return GetValue(ClosedHeaderProperty); } set { SetValue(ClosedHeaderProperty, value); } }

        /// <summary>
        /// Content to be displayed when the control is opened.
        /// When not set the <see cref="HeaderedContentControl.Header"/> property is used.
        /// </summary>
        public object OpenHeader { private get { return GetValue(OpenHeaderProperty); } set { SetValue(OpenHeaderProperty, value); } }

        #endregion Header Properties

        #region Setting correct header and focusing control on Expand/Realease

        /// <summary>
        /// Control to focus after clicking on the toggle button
        /// </summary>
        public FrameworkElement  FocusControlAfterToggleButtonClick
        {
            get { return (FrameworkElement )GetValue(FocusControlAfterToggleButtonClickProperty); }
            set { SetValue(FocusControlAfterToggleButtonClickProperty, value); }
        }


        /// <summary>
        /// When OpenHeader is null, Header keeps its current value, which may still be
        /// ClosedHeader.
        /// </summary>
        protected override void OnExpanded()
        {
            if (OpenHeader != null) Header = OpenHeader;
            base.OnExpanded();
        }

        /// <summary>
        /// When ClosedHeader is null, Header keeps its current value, which may be the open header.
        /// </summary>
        protected override void OnCollapsed()
        {
            if (ClosedHeader != null) Header = ClosedHeader;
            base.OnCollapsed();
        }
        #endregion
    }
}
