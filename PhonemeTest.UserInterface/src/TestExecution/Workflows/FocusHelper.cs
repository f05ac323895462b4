/*
 * Attached properties that move focus to an element when they are set to true, at the moment the
 * value is set rather than on a Loaded event. FocusOnLoad gives logical focus at once and
 * re-focuses the element on each visibility change while the property stays true.
 * KeyboardFocusOnLoad gives keyboard focus once. Targets that are not a UIElement are ignored.
 */
#region Using Directives

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

#endregion

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows
{
    public static class FocusHelper
    {
        public static DependencyProperty FocusOnLoadProperty = DependencyProperty.RegisterAttached("FocusOnLoad", typeof(bool), typeof(FocusHelper), new FrameworkPropertyMetadata(false, OnFocusOnLoadChanged));
        public static readonly DependencyProperty KeyboardFocusOnLoadProperty = DependencyProperty.RegisterAttached("KeyboardFocusOnLoad", typeof(bool), typeof(FocusHelper), new FrameworkPropertyMetadata(false, OnKeyboardFocusOnLoadChanged));

        public static bool GetFocusOnLoad(DependencyObject sender)
        {
            return (bool)sender.GetValue(FocusOnLoadProperty);
        }

        public static void SetFocusOnLoad(DependencyObject sender, bool value)
        {
            sender.SetValue(FocusOnLoadProperty, value);
        }

        /// <summary>
        /// WPF calls this only when the value actually changes, so going false to true subscribes
        /// the handler once and a later false removes it again.
        /// </summary>
        private static void OnFocusOnLoadChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                var element = sender as UIElement;
                if (element != null)
                {
                    element.Focus();
                    element.IsVisibleChanged += ElementOnIsVisibleChanged;
                }
            }
            else
            {
                var element = sender as UIElement;
                if (element != null)
                    element.IsVisibleChanged -= ElementOnIsVisibleChanged;
            }
        }

        /// <summary>
        /// Fires on both showing and hiding; Focus has no effect on a hidden element, so in
        /// practice focus returns each time the element reappears.
        /// </summary>
        private static void ElementOnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var element = sender as UIElement;
            if (element != null && GetFocusOnLoad(element))
                element.Focus();
        }


        public static bool GetKeyboardFocusOnLoad(DependencyObject sender)
        {
            return (bool)sender.GetValue(KeyboardFocusOnLoadProperty);
        }

        public static void SetKeyboardFocusOnLoad(DependencyObject sender, bool value)
        {
            sender.SetValue(KeyboardFocusOnLoadProperty, value);
        }

        /// <summary>
        /// No handler is kept here, so re-showing the element does not restore keyboard focus, and
        /// setting false does nothing.
        /// </summary>
        private static void OnKeyboardFocusOnLoadChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                var element = sender as UIElement;
                if (element != null)
                    Keyboard.Focus(element);
            }
        }
    }
}
