/*
 * Lets menu items act as a radio group. Setting the attached GroupName puts a MenuItem into a
 * shared static dictionary and hooks its Checked and Unchecked events. Checking one item unchecks
 * every other registered item with the same group name. Unchecking is undone when it would leave
 * the group with no checked item. When the checked item also carries a GlobalSettings value, its
 * DataContext is cast to CultureInfo and becomes the settings' Language.
 */
#region Imports
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Norlebex.PhonemeTest.ApplicationServices.Settings;
#endregion

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    public class MenuItemExtensions : DependencyObject
    {
        #region Constants and Fields

        /// <summary>
        /// Holds a list to group menu items
        /// </summary>
        private static readonly Dictionary<MenuItem, string> ElementToGroupNames = new Dictionary<MenuItem, string>();

        #endregion

        #region IGlobalSettings

        /// <summary>
        /// Used as a value set on menu items. MenuItemChecked reads it from the checked item
        /// itself, not from a MenuItemExtensions instance.
        /// </summary>
        public static readonly DependencyProperty GlobalSettingsProperty = DependencyProperty.Register(
            "GlobalSettings",
            typeof(IGlobalSettings),
            typeof(MenuItemExtensions),
            new PropertyMetadata(null));

        public IGlobalSettings GlobalSettings
        {
            get
            {
                var settings = (IGlobalSettings)GetValue(GlobalSettingsProperty);

                return settings;
            }

            set
            {
                SetValue(GlobalSettingsProperty, value);
            }
        }

        #endregion

        #region GroupName

        /// <summary>
        /// The default is the empty string, which means the item is in no group. Every change goes
        /// through OnGroupNameChanged.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty = DependencyProperty.RegisterAttached(
            "GroupName",
            typeof(string),
            typeof(MenuItemExtensions),
            new PropertyMetadata(string.Empty, OnGroupNameChanged));

        public static void SetGroupName(MenuItem element, string value)
        {
            element.SetValue(GroupNameProperty, value);
        }

        private static string GetGroupName(MenuItem element)
        {
            return element.GetValue(GroupNameProperty).ToString();
        }

        private static void OnGroupNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var menuItem = (MenuItem)d;
            if (menuItem == null)
            {
                return;
            }

            string newValue = e.NewValue.ToString();
            string oldValue = e.OldValue.ToString();

            // remove the checkbox from the grouping
            if (string.IsNullOrEmpty(newValue))
            {
                RemoveCheckboxFromGrouping(menuItem);
            }

            // add the checkbox to the grouping
            else if (newValue != oldValue)
            {
                // When an item moves from one group to another, its old entry is dropped first,
                // because Dictionary.Add throws on a key that is already present.
                if (!string.IsNullOrEmpty(oldValue))
                {
                    RemoveCheckboxFromGrouping(menuItem);
                }

                ElementToGroupNames.Add(menuItem, e.NewValue.ToString());
                menuItem.Checked += MenuItemChecked;
                menuItem.Unchecked += MenuItemOnUnchecked;
            }
        }

        /// <summary>
        /// Runs after an item turns unchecked. Example: group A has X (checked) and Y; clicking X
        /// unchecks it, no item of A is then checked, so X is checked again. When Y's Checked
        /// handler unchecks X instead, Y is already checked and X stays unchecked.
        /// </summary>
        private static void MenuItemOnUnchecked(object sender, RoutedEventArgs e)
        {
            // uncheck is not allowed, instead check the item to keep it checked
            bool allowUnchecked = ElementToGroupNames.Any(item => item.Key.IsChecked && item.Value == GetGroupName((MenuItem)e.OriginalSource));

            if (!allowUnchecked)
            {
                var menuItem = (MenuItem)e.OriginalSource;
                menuItem.IsChecked = true;
            }
        }

        private static void RemoveCheckboxFromGrouping(MenuItem checkBox)
        {
            ElementToGroupNames.Remove(checkBox);
            checkBox.Checked -= MenuItemChecked;
        }

        private static void MenuItemChecked(object sender, RoutedEventArgs e)
        {
            var checkedItem = (MenuItem)e.OriginalSource;

            // Unchecking group mates here raises their Unchecked handler, which lets it stand
            // because this item is already checked.
            foreach (KeyValuePair<MenuItem, string> groupCheckBox in ElementToGroupNames)
            {
                bool differentElement = groupCheckBox.Key != checkedItem;
                bool sameGroup = groupCheckBox.Value == GetGroupName(checkedItem);

                if (differentElement && sameGroup)
                {
                    groupCheckBox.Key.IsChecked = false;
                }
            }

            // GlobalSettings is read from the menu item itself. When it is set, the item's
            // DataContext is cast to CultureInfo, so it must hold one.
            var globalSettings = (IGlobalSettings)checkedItem.GetValue(GlobalSettingsProperty);
            if (globalSettings != null)
            {
                globalSettings.Language = (CultureInfo)checkedItem.DataContext;
            }
        }

        #endregion
    }
}
