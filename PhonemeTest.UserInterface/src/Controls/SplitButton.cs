/*
 * A button with a drop-down menu. Its content items become the items of a ContextMenu, and
 * pressing the template's PART_DropDown grid toggles that menu instead of acting as a normal
 * press. The menu is built in the constructor, so Items can be filled before the template is
 * applied. The menu's Opened and Closed events keep IsContextMenuOpen in step, and the toggle
 * reads that flag.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    [ContentProperty("Items")]
    [DefaultProperty("Items")]
    public class SplitButton : Button
    {
        public SplitButton()
        {
            CreateContextMenu();
        }

        public static readonly DependencyProperty ExecuteNormalButtonHelpTextProperty =
            DependencyProperty.Register(@"ExecuteNormalButtonHelpText", typeof(string),
                typeof(SplitButton), new PropertyMetadata(null));

        public string ExecuteNormalButtonHelpText
        {
            get { return (string)GetValue(ExecuteNormalButtonHelpTextProperty); }
            set { SetValue(ExecuteNormalButtonHelpTextProperty, value); }
        }

        /// <summary>
        /// Items is the menu's own collection, so content children added through the
        /// ContentProperty go straight into the menu.
        /// </summary>
        public ItemCollection Items { get { return ContextMenu.Items; } }

        public static readonly DependencyProperty IsContextMenuOpenProperty = DependencyProperty.Register(
            @"IsContextMenuOpen", typeof(bool), typeof(SplitButton), new PropertyMetadata(false));

        public bool IsContextMenuOpen
        {
            get { return (bool)GetValue(IsContextMenuOpenProperty); }
            set { SetValue(IsContextMenuOpenProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The direct cast requires the template to have a Grid named PART_DropDown. Without
            // one, this throws instead of skipping the hookup.
            var dropDownButton = (Grid)Template.FindName(@"PART_DropDown", this);
            dropDownButton.MouseUp += DropDownOnPreviewMouseUp;
            dropDownButton.MouseDown += DropDownOnMouseDown;
        }

        /// <summary>
        /// The press on the drop-down area is marked handled, like the release, so handlers further
        /// up that skip handled events never see it.
        /// </summary>
        private static void DropDownOnMouseDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            mouseButtonEventArgs.Handled = true;
        }

        private void DropDownOnPreviewMouseUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            mouseButtonEventArgs.Handled = true;
            // The toggle reads IsContextMenuOpen, which the Opened and Closed handlers keep
            // current: an open menu is closed and a closed one opened.
            ContextMenu.IsOpen = !IsContextMenuOpen;
        }

        private void CreateContextMenu()
        {
            // PlacementTarget and Bottom place the menu directly under the button.
            ContextMenu = new ContextMenu
            {
                PlacementTarget = this, Placement = PlacementMode.Bottom
            };

            ContextMenu.Opened += (sender, args) => IsContextMenuOpen = true;
            ContextMenu.Closed += (sender, args) => IsContextMenuOpen = false;
        }
    }
}
