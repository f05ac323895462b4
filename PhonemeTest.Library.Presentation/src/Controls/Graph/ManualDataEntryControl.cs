/*
 * Provides a lookless text-entry control whose template is expected to hold a TextBox named
 * PART_DataEntryTextBox. OnApplyTemplate finds that TextBox and attaches handlers. After that,
 * focus given to the control is passed on to the TextBox, a mouse-up selects all of its text, and
 * loss of its keyboard focus raises FocusLost. Until a template with that part is applied, the
 * focus helpers and SelectAll do nothing.
 */
namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    [TemplatePart(Name = "PART_DataEntryTextBox", Type = typeof(TextBox))]
    public class ManualDataEntryControl : Control
    {
        public static readonly DependencyProperty TextProperty;
        public static readonly DependencyProperty CursorSymbolProperty;
        public static readonly DependencyProperty SymbolForegroundProperty;

        private TextBox _textBox;

        /// <summary>
        /// Registers the dependency properties and overrides DefaultStyleKey so the theme style
        /// keyed on this type supplies the default template. Text defaults to an empty string and
        /// CursorSymbol to Symbols.Empty; only SymbolForeground is marked AffectsRender.
        /// </summary>
        static ManualDataEntryControl()
        {
            TextProperty = DependencyProperty.Register(
                "Text", 
                typeof(string), 
                typeof(ManualDataEntryControl), 
                new FrameworkPropertyMetadata(string.Empty));

            CursorSymbolProperty = DependencyProperty.Register(
                "CursorSymbol", 
                typeof(Symbol), 
                typeof(ManualDataEntryControl), 
                new FrameworkPropertyMetadata(Symbols.Empty));

            SymbolForegroundProperty = DependencyProperty.Register(
                "SymbolForeground", 
                typeof(Brush), 
                typeof(ManualDataEntryControl), 
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(ManualDataEntryControl), new FrameworkPropertyMetadata(typeof(ManualDataEntryControl)));
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Symbol CursorSymbol
        {
            get { return (Symbol)GetValue(CursorSymbolProperty); }
            set { SetValue(CursorSymbolProperty, value); }
        }

        public Brush SymbolForeground
        {
            get { return (Brush)GetValue(SymbolForegroundProperty); }
            set { SetValue(SymbolForegroundProperty, value); }
        }

        /// <summary>
        /// Raised only when the inner TextBox loses keyboard focus, not when it gains it.
        /// </summary>
        internal event EventHandler FocusLost;

        /// <summary>
        /// False before a template with the TextBox part has been applied.
        /// </summary>
        internal bool IsFocusWithin
        {
            get { return _textBox != null && _textBox.IsKeyboardFocused; }
        }

        internal void SelectAll()
        {
            if (_textBox != null)
            {
                _textBox.SelectAll();
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Detaching from the previous TextBox before looking up the new one means a re-applied
            // template leaves no handlers on the old part and never attaches them twice.
            if (_textBox != null)
            {
                _textBox.MouseUp -= TextBox_MouseUp;
                _textBox.IsKeyboardFocusedChanged -= OnIsKeyboardFocusedChanged;
            }

            _textBox = Template.FindName("PART_DataEntryTextBox", this) as TextBox;

            if (_textBox != null)
            {
                _textBox.MouseUp += TextBox_MouseUp;
                _textBox.IsKeyboardFocusedChanged += OnIsKeyboardFocusedChanged;
            }
        }
        
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            // Passes focus on so keystrokes reach the TextBox rather than the control itself.
            if (_textBox != null)
            {
                _textBox.Focus();
            }
        }

        /// <summary>
        /// IsKeyboardFocusedChanged fires on both gain and loss; checking the TextBox's current
        /// state lets only a loss through.
        /// </summary>
        private void OnIsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!_textBox.IsKeyboardFocused && FocusLost != null)
            {
                FocusLost(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Selecting everything on mouse-up means a click marks the whole existing entry, so typing
        /// replaces it.
        /// </summary>
        private void TextBox_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _textBox.SelectAll();
        }
    }
}
