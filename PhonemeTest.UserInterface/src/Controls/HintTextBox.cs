using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    /// <summary>
    /// Text box with a hint. When HintAsDefaultText is true, the hint is put in as text on focus
    /// and removed again if it is left unchanged.
    /// </summary>
    public class HintTextBox : TextBox
    {
        #region HintProperty
        
        /// <summary>
        ///  DependencyProperty for Hint Text.
        /// </summary>
        public static readonly DependencyProperty HintProperty = DependencyProperty.Register("Hint", typeof(string), typeof(HintTextBox),
           new FrameworkPropertyMetadata(string.Empty));
        
        /// <summary>
        /// Gets or sets the Hint Text.
        /// </summary>
        /// <value>
        /// The Hint String.
        /// </value>
        public string Hint
        {
            get { return (string) GetValue(HintProperty); }
            set { SetValue(HintProperty, value); }
        }

        #endregion HintProperty

        #region HintBrushProperty

        /// <summary>
        /// DependencyPropertyfor HintBrush.
        /// </summary>
        public static readonly DependencyProperty HintBrushProperty = DependencyProperty.Register("HintBrush", typeof(Brush), typeof(HintTextBox),
                new FrameworkPropertyMetadata(Brushes.Black));
        
        /// <summary>
        /// Gets or sets the HintBrush.
        /// </summary>
        /// <value>
        /// The Hint brush.
        /// </value>
        public string HintBrush
        {
            get
            {
                object brush = GetValue(HintBrushProperty);
                return brush == null ? null : brush.ToString();
            }
            set { SetValue(HintBrushProperty, value == null ? null : new BrushConverter().ConvertFromString(value)); }
        }
        
        #endregion HintBrushProperty

        #region HorizontalHintAlignmentProperty

        /// <summary>
        /// DependencyProperty for HorizontalHintAlignment.
        /// </summary>
        public static readonly DependencyProperty HorizontalHintAlignmentProperty = DependencyProperty.Register("HorizontalHintAlignment", typeof(HorizontalAlignment), typeof(HintTextBox),
         new FrameworkPropertyMetadata(HorizontalAlignment.Center));

        /// <summary>
        /// Gets or sets the horizontal hint alignment.
        /// </summary>
        /// <value>
        /// The horizontal hint alignment.
        /// </value>
        public HorizontalAlignment HorizontalHintAlignment
        {
            get { return (HorizontalAlignment)GetValue(HorizontalHintAlignmentProperty); }
            set { SetValue(HorizontalHintAlignmentProperty, value); }
        }
        
        #endregion HorizontalHintAlignmentProperty

        #region HintAsDefaultTextProperty

        /// <summary>
        /// DependencyProperty for HintAsDefaultText.
        /// </summary>
        public static readonly DependencyProperty HintAsDefaultTextProperty = DependencyProperty.Register("HintAsDefaultText", typeof(bool), typeof(HintTextBox),
           new FrameworkPropertyMetadata(false));

        /// <summary>
        /// A boolean value that specifies whether the hint should be used as default text.
        /// </summary>
        /// <value>
        /// <c>true</c> if [hint as default text]; otherwise, <c>false</c>.
        /// </value>
        public bool HintAsDefaultText
        {
            get { return (bool)GetValue(HintAsDefaultTextProperty); }
            set { SetValue(HintAsDefaultTextProperty, value); }
        }

        #endregion HintAsDefaultTextProperty

        #region Overrides

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);

            // Unchanged hint text is cleared so it is never pushed to the source as real input.
            if (HintAsDefaultText && Text == Hint)
                Text = null;

            // Pushes the text to the source explicitly on focus loss, after the hint has been
            // removed, whatever trigger the binding uses.
            BindingExpression bindingExpression = GetBindingExpression(TextProperty);
            if (bindingExpression != null)
                bindingExpression.UpdateSource();
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            // Fills the empty box with the hint. Focus loss removes it again if the user does not
            // change it.
            if (HintAsDefaultText && string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(Hint))
                SelectedText = Hint;
        }

        #endregion
    }
}
