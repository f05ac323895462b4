/*
 * Lets one inherited setting on an element tree choose how much animation runs beneath it. Setting
 * AnimationsLevel triggers a change handler that writes two read-only inherited flags, one for
 * optional and one for required animations, on the same element. WPF value inheritance then
 * carries both flags down to descendants, where they are read through the public getters. The
 * flags can only be written through the private setters, so AnimationsLevel is the only way to
 * change them.
 */
using System;
using System.Windows;

namespace Norlebex.PhonemeTest.UserInterface.Helper
{
    public static class AnimationsHelper
    {
        /// <summary>
        /// Inherits means a level set on a container applies to every descendant unless one sets
        /// its own. The default Maximum matches the flags' default of true, so elements never given
        /// a level need no callback.
        /// </summary>
        public static readonly DependencyProperty AnimationsLevelProperty = DependencyProperty.RegisterAttached(
            "AnimationsLevel", typeof(AnimationLevel), typeof(AnimationsHelper),
            new FrameworkPropertyMetadata(AnimationLevel.Maximum, FrameworkPropertyMetadataOptions.Inherits, OnAnimationsLevelChanged));
        /// <summary>
        /// Registered read-only, so only code holding this key, which is private, can set the flag.
        /// </summary>
        private static readonly DependencyPropertyKey OptionalAnimationsEnabledPropertyKey = DependencyProperty.RegisterAttachedReadOnly(
            "OptionalAnimationsEnabled", typeof(bool), typeof(AnimationsHelper),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));
        public static readonly DependencyProperty OptionalAnimationsEnabledProperty = OptionalAnimationsEnabledPropertyKey.DependencyProperty;
        private static readonly DependencyPropertyKey RequiredAnimationsEnabledPropertyKey = DependencyProperty.RegisterAttachedReadOnly(
            "RequiredAnimationsEnabled", typeof(bool), typeof(AnimationsHelper),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));
        public static readonly DependencyProperty RequiredAnimationsEnabledProperty = RequiredAnimationsEnabledPropertyKey.DependencyProperty;

        public static AnimationLevel GetAnimationsLevel(UIElement element)
        {
            return (AnimationLevel)element.GetValue(AnimationsLevelProperty);
        }

        public static void SetAnimationsLevel(UIElement element, AnimationLevel value)
        {
            element.SetValue(AnimationsLevelProperty, value);
        }

        /// <summary>
        /// Runs only when the value actually changes on the sender. Maximum gives optional true and
        /// required true, Minimum gives false and true, Off gives false and false. For example,
        /// setting Minimum on a window keeps required animations enabled everywhere below it while
        /// disabling optional ones.
        /// </summary>
        private static void OnAnimationsLevelChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var newValue = (AnimationLevel)e.NewValue;
            switch (newValue)
            {
                case AnimationLevel.Maximum:
                    SetOptionalAnimationsEnabled(sender, true);
                    SetRequiredAnimationsEnabled(sender, true);
                    break;
                case AnimationLevel.Minimum:
                    SetOptionalAnimationsEnabled(sender, false);
                    SetRequiredAnimationsEnabled(sender, true);
                    break;
                case AnimationLevel.Off:
                    SetOptionalAnimationsEnabled(sender, false);
                    SetRequiredAnimationsEnabled(sender, false);
                    break;
                default:
                    // Reached only for a value outside the three defined members, such as an
                    // arbitrary integer cast to AnimationLevel.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Reads the possibly inherited flag, so it reflects the nearest ancestor that has a level
        /// set, or true if none has.
        /// </summary>
        public static bool GetOptionalAnimationsEnabled(DependencyObject dp)
        {
            return (bool)dp.GetValue(OptionalAnimationsEnabledProperty);
        }

        private static void SetOptionalAnimationsEnabled(DependencyObject dp, bool value)
        {
            dp.SetValue(OptionalAnimationsEnabledPropertyKey, value);
        }

        public static bool GetRequiredAnimationsEnabled(DependencyObject dp)
        {
            return (bool)dp.GetValue(RequiredAnimationsEnabledProperty);
        }

        private static void SetRequiredAnimationsEnabled(DependencyObject dp, bool value)
        {
            dp.SetValue(RequiredAnimationsEnabledPropertyKey, value);
        }

        /// <summary>
        /// Ordered from most to least animation; the change handler must cover each member, as any
        /// other value throws.
        /// </summary>
        public enum AnimationLevel
        {
            Maximum,
            Minimum,
            Off
        }
    }
}
