/*
 * A button that selects its bound list row when clicked, so the pressed row becomes the selected
 * item before the base click handling runs.
 */
using System.Windows;
using System.Windows.Controls;
using Norlebex.PhonemeTest.Library.Presentation.Controls;

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    public class ListViewButton : IconButton
    {
        public static readonly DependencyProperty ListViewItemProperty = DependencyProperty.Register(
            "ListViewItem", typeof (ListViewItem), typeof (ListViewButton), new PropertyMetadata(default(ListViewItem)));

        protected override void OnClick()
        {
            // With no row bound, the click proceeds without changing the selection.
            if (ListViewItem != null) ListViewItem.IsSelected = true;

            base.OnClick();
        }

        public ListViewItem ListViewItem
        {
            get { return (ListViewItem) GetValue(ListViewItemProperty); }
            set { SetValue(ListViewItemProperty, value); }
        }
    }
}
