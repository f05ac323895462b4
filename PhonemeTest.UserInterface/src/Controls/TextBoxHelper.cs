/*
 * An attached property that, when true on a TextBox or PasswordBox, moves keyboard focus to the
 * next element when Return is released. The change callback adds or removes a KeyUp handler.
 * Elements of any other type are ignored.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    public static class TextBoxHelper
    {
        public static readonly DependencyProperty LoseFocusOnEnterProperty =
            DependencyProperty.RegisterAttached(@"LoseFocusOnEnter", typeof(bool), typeof(TextBoxHelper),
                new FrameworkPropertyMetadata(false, OnLoseFocusOnEnterChanged));

        public static bool GetLoseFocusOnEnter(UIElement element)
        {
            return (bool)element.GetValue(LoseFocusOnEnterProperty);
        }

        public static void SetLoseFocusOnEnter(UIElement element, bool value)
        {
            element.SetValue(LoseFocusOnEnterProperty, value);
        }

        private static void OnLoseFocusOnEnterChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var textBox = sender as Control;
            if (textBox == null)
            {
                return;
            }

            if (!(textBox is TextBox || textBox is PasswordBox))
            {
                return;
            }

            // True adds the handler and false removes it. The callback runs only when the value
            // actually changes, so each box gets one subscription.
            var isLoseFocusOnEnter = Convert.ToBoolean(e.NewValue, CultureInfo.CurrentCulture);

            if (isLoseFocusOnEnter)
            {
                textBox.KeyUp += OnKeyUp;
            }
            else
            {
                // No need to check sender as handler will work only for losing focus enabled text-box
                textBox.KeyUp -= OnKeyUp;
            }
        }

        private static void OnKeyUp(object sender, KeyEventArgs e)
        {
            // Only Shift alone stops the move: Shift+Return is ignored, but Ctrl+Return or
            // Ctrl+Shift+Return still moves focus.
            if (e.Key != Key.Return || Keyboard.Modifiers == ModifierKeys.Shift)
            {
                return;
            }

            var focusDo = Keyboard.FocusedElement as UIElement;
            var originDo = sender as UIElement;

            // If focus has already left the box before the key is released, nothing moves.
            if (focusDo == null || originDo == null || !originDo.IsKeyboardFocusWithin)
            {
                return;
            }

            // Focus moves on from the element that actually has it, which may be a part inside the
            // box's template, to the next element in tab order.
            var request = new TraversalRequest(FocusNavigationDirection.Next);
            focusDo.MoveFocus(request);
        }
    }
}
