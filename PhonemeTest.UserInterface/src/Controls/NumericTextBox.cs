/*
 * Text box that rejects typed input containing anything other than numeric characters and '-';
 * such input is marked handled so it never reaches the text. IsNumber checks each character on its
 * own, so '-' passes at any position and an empty string counts as a number.
 */
#region Imports

using System.Windows.Controls;
using System.Windows.Input;

#endregion

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    public class NumericTextBox : TextBox
    {
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Text) && !e.Text.IsNumber())
            {
                e.Handled = true;
                return;
            }

            base.OnPreviewTextInput(e);
        }
    }

    public static class StringExtensions
    {
        public static bool IsNumber(this string str)
        {
            foreach (char c in str)
            {
                if (!char.IsNumber(c) && c != '-')
                {
                    return false;
                }
            }

            return true;
        }
    }
}
