using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Norlebex.Core;
using Norlebex.Core.Presentation;

namespace Norlebex.PhonemeTest.UserInterface.Helper
{
    /// <summary>
    /// Helper class for applying hover effect to controls.
    /// </summary>
    public static class HoverEffectHelper
    {
        /// <summary>
        /// Attached switch for the hover effect. Setting it subscribes the control to hover
        /// tracking and clearing it removes the subscription. Elements that are not a Control
        /// ignore it.
        /// </summary>
        public static readonly DependencyProperty IsHoverEffectEnabledProperty =
            DependencyProperty.RegisterAttached("IsHoverEffectEnabled", typeof(bool), typeof(HoverEffectHelper),
                                                new FrameworkPropertyMetadata(false, IsHoverEffectEnabledChanged));

        /// <summary>
        /// Defaults to true, so selected items get no hover effect unless this is set to false on
        /// them.
        /// </summary>
        public static readonly DependencyProperty IsSelectableControlProperty =
            DependencyProperty.RegisterAttached("IsSelectableControl", typeof(bool), typeof(HoverEffectHelper),
                                                new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Target brush for hover in. It must be a SolidColorBrush or LinearGradientBrush of the
        /// same kind as the control's Background, or no animation is built.
        /// </summary>
        public static readonly DependencyProperty HoverEffectBrushProperty =
            DependencyProperty.RegisterAttached("HoverEffectBrush", typeof(Brush), typeof(HoverEffectHelper),
                                                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Frozen snapshot of the Background taken on hover in. Hover out fades back to this brush.
        /// </summary>
        public static readonly DependencyProperty BackgroundBrushProperty =
            DependencyProperty.RegisterAttached("BackgroundBrush", typeof(Brush), typeof(HoverEffectHelper),
                                                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// One monitor per thread, bound to that thread's dispatcher, since dependency objects can
        /// only be used from the thread that owns them.
        /// </summary>
        [ThreadStatic]
        private static PropertyChangeNotifiersMonitor _notifiersMonitor;

        /// <summary>
        /// Gets the fallback hover effect enabled value for the specified dependency object.
        /// </summary>
        /// <param name="dp">Dependency object.</param>
        /// <returns>Indicates whether the hover effect is enabled or not.</returns>
        public static bool GetIsHoverEffectEnabled(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsHoverEffectEnabledProperty);
        }

        /// <summary>
        /// Sets the fallback hover effect enabled value for the specified dependency object.
        /// </summary>
        /// <param name="dp">Dependency object.</param>
        /// <param name="value">Indicates whether the hover effect is enabled or not.</param>
        public static void SetIsHoverEffectEnabled(DependencyObject dp, bool value)
        {
            dp.SetValue(IsHoverEffectEnabledProperty, value);
        }

        private static void IsHoverEffectEnabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = sender as Control;
            if (control == null)
            {
                return;
            }

            var helper = GetNotifiersMonitorForCurrentThread();

            helper.DispatchCleanup();

            // ComboBoxItem follows IsHighlighted rather than IsMouseOver.
            if (sender is ComboBoxItem) // ComboBoxItem has a special treatment because its update hook can't be easily tracked
            {
                if ((bool)e.NewValue)
                {
                    helper.RegisterNotification(control, "IsHighlighted", IsHighlightedChanged);
                }
                else
                {
                    // Removal must pass the same handler that was registered above, or the
                    // subscription stays.
                    helper.RemoveRegistration(control, IsHighlightedChanged);
                }
            }
            else
            {
                if ((bool)e.NewValue)
                {
                    helper.RegisterNotification(control, "IsMouseOver", IsMouseOverChanged);
                }
                else
                {
                    helper.RemoveRegistration(control, IsMouseOverChanged);
                }
            }
        }

        /// <summary>
        /// Gets whether the specified control considered as a selectable control.
        /// </summary>
        /// <remarks>
        /// This has an effect only on controls that hosts unselectable content, e.g. ComboBoxItem.
        /// </remarks>
        /// <param name="dp">Dependency object.</param>
        /// <returns>Indicates whether the hover effect is enabled or not.</returns>
        public static bool GetIsSelectableControl(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsSelectableControlProperty);
        }

        /// <summary>
        /// Sets whether the specified control considered as a selectable control.
        /// </summary>
        /// <remarks>
        /// This has an effect only on controls that hosts unselectable content, e.g. ComboBoxItem.
        /// </remarks>
        /// <param name="dp">Dependency object.</param>
        /// <param name="value">Indicates whether the hover effect is enabled or not.</param>
        public static void SetIsSelectableControl(DependencyObject dp, bool value)
        {
            dp.SetValue(IsSelectableControlProperty, value);
        }

        /// <summary>
        /// Gets the custom brush for the hover effect.
        /// </summary>        
        /// <param name="dp">Dependency object.</param>
        /// <returns>Custom hover effect brush.</returns>
        public static Brush GetHoverEffectBrush(DependencyObject dp)
        {
            return (Brush)dp.GetValue(HoverEffectBrushProperty);
        }

        /// <summary>
        /// Sets the custom brush for the hover effect.
        /// </summary>
        /// <param name="dp">Dependency object.</param>
        /// <param name="value">Custom hover effect brush.</param>
        public static void SetHoverEffectBrush(DependencyObject dp, Brush value)
        {
            dp.SetValue(HoverEffectBrushProperty, value);
        }

        /// <summary>
        /// Gets the original background brush restored on hover out operation.
        /// </summary>
        /// <param name="dp">Dependency object.</param>
        /// <returns>The original background brush.</returns>
        public static Brush GetBackgroundBrush(DependencyObject dp)
        {
            return (Brush)dp.GetValue(BackgroundBrushProperty);
        }

        /// <summary>
        /// Sets the original background brush restored on hover out operation.
        /// </summary>
        /// <param name="dp">Dependency object.</param>
        /// <param name="value">The original background brush.</param>
        public static void SetBackgroundBrush(DependencyObject dp, Brush value)
        {
            dp.SetValue(BackgroundBrushProperty, value);
        }

        private static PropertyChangeNotifiersMonitor GetNotifiersMonitorForCurrentThread()
        {
            // Created lazily. The first call on a thread fixes the dispatcher used for that
            // thread.
            return _notifiersMonitor ?? (_notifiersMonitor = new PropertyChangeNotifiersMonitor(Dispatcher.CurrentDispatcher));
        }

        private static void IsHighlightedChanged(object sender, EventArgs e)
        {
            var comboBoxItem = sender as ComboBoxItem;

            if (comboBoxItem == null)
            {
                return;
            }

            // NOTE: do not apply the hover effect on combobox items that are the currently selected items.
            if (GetIsSelectableControl(comboBoxItem) && comboBoxItem.IsSelected)
            {
                return;
            }

            // IsHighlighted also rises on keyboard navigation, so arrowing through the list plays
            // the effect too.
            if (comboBoxItem.IsHighlighted)
            {
                PlayHoverInStoryboard(comboBoxItem);
            }
            else
            {
                PlayHoverOutStoryboard(comboBoxItem);
            }
        }

        private static void IsMouseOverChanged(object sender, EventArgs e)
        {
            var control = sender as Control;

            if (control == null)
            {
                return;
            }

            // NOTE: "toggle" buttons usually mimics radio buttons behavior - they want to be released if a radio button is pressed, so we
            //       need to do nothing here when these controls are checked - at least on mouse out operation.
            var toggleButton = sender as ToggleButton;
            // An indeterminate (null) IsChecked counts as unchecked and gets the hover effect.
            if (toggleButton != null && (toggleButton.IsChecked ?? false))
            {
                return;
            }

            // NOTE: do not apply the hover effect on buttons when they are pressed, since that could cause a visual flash.
            var buttonBase = sender as ButtonBase;
            // Returning here leaves whatever storyboard is running on the control untouched.
            if (buttonBase != null && buttonBase.IsPressed)
            {
                return;
            }

            // NOTE: do not apply the hover effect on list box item, treeview item, etc, when they are selected.
            var listBoxItem = sender as ListBoxItem;
            if (listBoxItem != null && GetIsSelectableControl(listBoxItem) && listBoxItem.IsSelected)
            {
                return;
            }

            // TreeViewItem and TabItem do not derive from ListBoxItem, so each needs its own
            // selection check.
            var treeViewItem = sender as TreeViewItem;
            if (treeViewItem != null && GetIsSelectableControl(treeViewItem) && treeViewItem.IsSelected)
            {
                return;
            }

            var listViewItem = sender as ListViewItem;
            if (listViewItem != null && GetIsSelectableControl(listViewItem) && listViewItem.IsSelected)
            {
                return;
            }

            var tabItem = sender as TabItem;
            if (tabItem != null && GetIsSelectableControl(tabItem) && tabItem.IsSelected)
            {
                return;
            }

            if (control.IsMouseOver)
            {
                PlayHoverInStoryboard(control);
            }
            else if (control.IsArrangeValid)
            {
                PlayHoverOutStoryboard(control);
            }
        }

        /// <summary>
        /// The old storyboard is stopped first, which removes its animated values. The snapshot
        /// below is therefore the control's base background, not a half-faded one.
        /// </summary>
        private static void PlayHoverInStoryboard(Control control)
        {
            DeleteStoryboard(control);

            // NOTE: keep the original brush to be restored later.
            SetBackgroundBrush(control, control.Background == null ? null : (Brush)control.Background.GetCurrentValueAsFrozen());

            // NOTE: stop when holding end if the brush has been set properly.
            var storyboard = new Storyboard
                {
                    FillBehavior = FillBehavior.HoldEnd
                };
            // Without the duration resource the storyboard stays empty but is still attached and
            // begun, so the next hover replaces it normally.
            var fadeInDuration = control.TryFindResource("ButtonHoverFadeInDuration");
            if (fadeInDuration != null)
            {
                CreateBackgroundBrushAnimation(ref storyboard, control, GetHoverEffectBrush(control), (Duration)fadeInDuration);
            }

            HoverEffectHelperContext.Attach(control, storyboard, false);
            storyboard.Begin();

            // With optional animations off, jumping to the fill shows the hover brush at once, and
            // HoldEnd keeps it there.
            if (!AnimationsHelper.GetOptionalAnimationsEnabled(control))
            {
                storyboard.SkipToFill();
            }
        }

        private static void PlayHoverOutStoryboard(Control control)
        {
            DeleteStoryboard(control);

            // With optional animations off, hover out only stops the held hover-in storyboard, so
            // the background snaps back to its base value.
            if (AnimationsHelper.GetOptionalAnimationsEnabled(control))
            {
                // Stop fill removes the animated values once the fade ends. The context, attached
                // with disposeOnCompleted, then clears itself.
                var storyboard = new Storyboard
                {
                    FillBehavior = FillBehavior.Stop
                };
                var fadeOutDuration = control.TryFindResource("ButtonHoverFadeOutDuration");
                if (fadeOutDuration != null)
                {
                    CreateBackgroundBrushAnimation(ref storyboard, control, GetBackgroundBrush(control), (Duration)fadeOutDuration);
                }

                HoverEffectHelperContext.Attach(control, storyboard, true);
                storyboard.Begin();
            }
        }

        /// <summary>
        /// Stop removes any held animated value. Dispose clears the context so the next call finds
        /// none.
        /// </summary>
        private static void DeleteStoryboard(Control control)
        {
            var helperContext = HoverEffectHelperContext.GetContext(control);
            if (helperContext == null)
            {
                return;
            }

            helperContext.Storyboard.Stop();
            helperContext.Dispose();
        }

        /*
         * Since the hover effect is used to control the background brush, we want to create the animation dynamically rather than hard
         * coded it in the related xaml file.
         * 
         * The process is as follows:
         * 1. Check whether the initial brush given is of type SolidColorBrush or LinearGradientBrush - the only brushes we manipulate; abort otherwise.
         * 2. Check whether the final brush given is of type SolidColorBrush or LinearGradientBrush - the only brushes we support; abort otherwise.
         * 3. Check whether the initial and the final brush has the same type - can't interpolate brush of different types; abort otherwise.
         * 4. For each matching gradient stop pairs in the initial and the final brush, create a color key frame animation using gradient stop filter; this should also work on single gradient stop brush.
         * 5. Create an opacity key frame animation using the current opacity of the final brush for both initial and the final brushes.
         */
        private static void CreateBackgroundBrushAnimation(ref Storyboard targetStoryboard, Control control, Brush newBrush, System.Windows.Duration duration)
        {
            // NOTE: ignore the system force brush.
            var solidColorBrush = control.Background as SolidColorBrush;
            // Any other Background, including null, leaves the storyboard without animations.
            var linearGradientBrush = control.Background as LinearGradientBrush;
            if (solidColorBrush == null && linearGradientBrush == null)
            {
                return;
            }

            var newSolidColorBrush = newBrush as SolidColorBrush;
            var newLinearGradientBrush = newBrush as LinearGradientBrush;
            if (newSolidColorBrush == null && newLinearGradientBrush == null)
            {
                return;
            }

            // Kinds must match: solid to solid, gradient to gradient.
            if (solidColorBrush != null && newSolidColorBrush == null || linearGradientBrush != null && newLinearGradientBrush == null)
            {
                return;
            }

            // NOTE: no need to validate the new brush against the background brush for the second time.
            var gradientStopCount = solidColorBrush != null ? 1 : linearGradientBrush.GradientStops.Count;
            // Gradient to gradient needs equal stop counts, so 3 stops against 2 aborts. A
            // one-stop gradient background passes and takes stop 0 of the new brush.
            if (gradientStopCount != 1 && newSolidColorBrush == null && gradientStopCount != newLinearGradientBrush.GradientStops.Count)
            {
                return;
            }

            // One color animation per stop. A solid background gives one animation on its Color.
            for (var i = 0; i < gradientStopCount; i++)
            {
                var toColor = newSolidColorBrush != null ? newSolidColorBrush.Color : newLinearGradientBrush.GradientStops[i].Color;

                // A single key frame without a From value fades from the current color, e.g. a 200
                // ms duration moves linearly to toColor over 200 ms.
                var animationKeyFrames = new ColorKeyFrameCollection
                {
                    new LinearColorKeyFrame
                    {
                        Value = toColor,
                        KeyTime = KeyTime.FromTimeSpan(duration.TimeSpan)
                    }
                };

                var brushAnimation = new ColorAnimationUsingKeyFrames
                {
                    KeyFrames = animationKeyFrames
                };

                Storyboard.SetTarget(brushAnimation, control);

                if (solidColorBrush != null)
                {
                    Storyboard.SetTargetProperty(brushAnimation,
                        new PropertyPath("Background.(SolidColorBrush.Color)"));
                }
                else
                {
                    Storyboard.SetTargetProperty(brushAnimation,
                        new PropertyPath(Format.Invariant("Background.(LinearGradientBrush.GradientStops)[{0}].(GradientStop.Color)", i)));
                }

                targetStoryboard.Children.Add(brushAnimation);
            }

            {
                var fromOpacity = solidColorBrush != null ? solidColorBrush.Opacity : linearGradientBrush.Opacity;
                var toOpacity = newSolidColorBrush != null ? newSolidColorBrush.Opacity : newLinearGradientBrush.Opacity;
                // Equal opacities add no opacity animation.
                if (fromOpacity != toOpacity)
                {
                    var animationKeyFrames = new DoubleKeyFrameCollection
                    {
                        new LinearDoubleKeyFrame
                        {
                            Value = toOpacity,
                            KeyTime = KeyTime.FromTimeSpan(duration.TimeSpan)
                        }
                    };

                    var brushAnimation = new DoubleAnimationUsingKeyFrames
                    {
                        KeyFrames = animationKeyFrames
                    };

                    Storyboard.SetTarget(brushAnimation, control);
                    Storyboard.SetTargetProperty(brushAnimation, new PropertyPath("Background.Opacity"));
                    targetStoryboard.Children.Add(brushAnimation);
                }
            }
        }
    }
}
