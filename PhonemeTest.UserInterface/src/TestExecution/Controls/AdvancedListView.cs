/*
 * List view that adds a bindable CornerRadius dependency property, defaulting to zero radii, for
 * templates or styles to use; the control itself never reads it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Controls
{
    public class AdvancedListView : ListView
    {
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
            "CornerRadius", typeof (CornerRadius), typeof (AdvancedListView), new PropertyMetadata(default(CornerRadius)));

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius) GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
    }
}
