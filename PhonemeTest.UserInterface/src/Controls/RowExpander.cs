/*
 * A content control that sets its default style key to its own type, so its look comes from a
 * theme style keyed by RowExpander.
 */
using System.Windows;
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    public class RowExpander : ContentControl
    {
        static RowExpander()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RowExpander),
                new FrameworkPropertyMetadata(typeof(RowExpander)));
        }
    }
}
