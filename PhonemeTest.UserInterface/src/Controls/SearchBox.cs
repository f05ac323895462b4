/*
 * A hint text box whose template must contain a TextBox named PART_InputTextBox. Focus given to
 * the control is passed on to that inner box, and SelectAll and the clear command work on it. Each
 * change to its text makes the command check CanExecute again, so clearing is enabled only while
 * the box holds text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Norlebex.Core.Presentation.Commands;

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    [TemplatePart(Name = "PART_InputTextBox", Type = typeof(TextBox))]
    public class SearchBox : HintTextBox
    {
        private TextBox _inputTextBox;

        public SearchBox()
        {
            ClearSearchBoxCommand = new Command(ClearSearchBox, CanClearSearchBox);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // When the template is applied again, the handler is removed from the old inner box
            // before the new one is looked up, so the old box no longer raises updates.
            if (_inputTextBox != null)
            {
                _inputTextBox.TextChanged -= OnTextChanged;
            }

            _inputTextBox = Template.FindName("PART_InputTextBox", this) as TextBox;

            if (_inputTextBox != null)
            {
                _inputTextBox.TextChanged += OnTextChanged;
            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            if (_inputTextBox != null)
            {
                _inputTextBox.Focus();
            }
        }

        public void SelectAll()
        {
            if (_inputTextBox != null)
            {
                _inputTextBox.SelectAll();
            }
        }

        public ICommand ClearSearchBoxCommand
        {
            get; 
            private set;
        }

        private void ClearSearchBox(object parameter)
        {
            // Execute can be called without checking CanExecute first, so the guard keeps Clear
            // from running with no box or on empty text.
            if (!CanClearSearchBox(parameter))
            {
                return;
            }

            _inputTextBox.Clear();
        }

        private bool CanClearSearchBox(object parameter)
        {
            return _inputTextBox != null && !string.IsNullOrEmpty(_inputTextBox.Text);
        }

        /// <summary>
        /// The cast relies on Command implementing IRaiseCanExecuteChanged. Raising it lets bound
        /// buttons refresh their enabled state.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            ((IRaiseCanExecuteChanged)ClearSearchBoxCommand).RaiseCanExecuteChanged();
        }
    }
}
