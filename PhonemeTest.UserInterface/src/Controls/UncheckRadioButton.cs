/*
 * Lets a click on an already checked radio button clear it, by reading the checked state before
 * the base click handling runs.
 */
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    public class UncheckRadioButton : RadioButton
    {
        protected override void OnClick()
        {
            bool wasChecked = IsChecked.HasValue && IsChecked.Value;
            base.OnClick();
            if (wasChecked)
                IsChecked = false;
        }
    }
}
