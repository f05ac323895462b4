/*
 * Adds scale-and-opacity animations to WPF elements through attached properties. Turning
 * IsFadeInOutEffectEnabled on registers a Visibility watcher with a PropertyChangeNotifiersMonitor
 * kept per thread. Each reported change plays a grow-and-fade-in storyboard when the element
 * becomes Visible, or a shrink-and-fade-out storyboard when it is hidden after loading. Changing
 * TriggerValue plays a pulsing scale storyboard when the new value counts as a trigger;
 * TriggerEffectCount sets the number of pulses, and TriggerValueConverter decides for values that
 * are neither Visibility nor bool. Both paths do nothing while FadeContext reports a fade running
 * on the element, and every storyboard replaces the element's RenderTransform with a fresh
 * ScaleTransform centred on the element.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Norlebex.Core.Presentation;

namespace Norlebex.PhonemeTest.UserInterface.Helper
{
    /// <summary>
    /// Holds no instance state. The values it reads live in each element's attached properties, and
    /// its only static field is the thread-static monitor.
    /// </summary>
    public static class FrameworkElementEffectHelper
    {
        /// <summary>
        /// Defaults to false. The change callback runs on every change, but only a true value
        /// registers the Visibility watcher. TriggerValueChanged also reads this flag and ignores
        /// Visibility-typed trigger values on elements that have fading enabled.
        /// </summary>
        public static readonly DependencyProperty IsFadeInOutEffectEnabledProperty =
            DependencyProperty.RegisterAttached("IsFadeInOutEffectEnabled", typeof (bool),
                                                typeof (FrameworkElementEffectHelper),
                                                new FrameworkPropertyMetadata(false, IsFadeInOutEffectEnabledChanged));

        /// <summary>
        /// Sets the number of pulses AddTriggerEffectAnimation builds. The default 0 adds no pulse,
        /// so a trigger storyboard gets no children and a fade-in falls back to the plain fade-in.
        /// A negative value adds nothing at all, not even the fade-in.
        /// </summary>
        public static readonly DependencyProperty TriggerEffectCountProperty =
            DependencyProperty.RegisterAttached("TriggerEffectCount", typeof (int),
                                                typeof (FrameworkElementEffectHelper),
                                                new FrameworkPropertyMetadata(0));

        /// <summary>
        /// Accepts any value, and TriggerValueChanged classifies each change. PlayFadeInStoryboard
        /// also checks only whether it is non-null, to choose the pulsing fade-in over the plain
        /// one.
        /// </summary>
        public static readonly DependencyProperty TriggerValueProperty =
            DependencyProperty.RegisterAttached("TriggerValue", typeof (object),
                                                typeof (FrameworkElementEffectHelper),
                                                new FrameworkPropertyMetadata(null, TriggerValueChanged));

        /// <summary>
        /// Consulted only when a new TriggerValue is neither a Visibility nor a bool. Its Convert
        /// result must be a boxed true to fire the effect.
        /// </summary>
        public static readonly DependencyProperty TriggerValueConverterProperty =
            DependencyProperty.RegisterAttached("TriggerValueConverter", typeof (IValueConverter),
                                                typeof (FrameworkElementEffectHelper),
                                                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Passed unchanged as the parameter argument of the converter's Convert call, together
        /// with the invariant culture.
        /// </summary>
        public static readonly DependencyProperty TriggerValueConverterParameterProperty =
            DependencyProperty.RegisterAttached("TriggerValueConverterParameter", typeof (object),
                                                typeof (FrameworkElementEffectHelper),
                                                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// The fade-in grows for this long, reaching the 1.1 peak scale at 300 ms, before settling
        /// back.
        /// </summary>
        private const int GrowDurationMillis = 300;
        /// <summary>
        /// Used for the settle-back phase of the plain fade-in (from 300 to 500 ms) and for the
        /// whole fade-out, where scale and opacity both go to 0 in 200 ms.
        /// </summary>
        private const int ShrinkDurationMillis = 200;
        private const int TriggerEffectDurationMillis = 600;
        private const int TriggerEffectPauseDurationMillis = 300;
        /// <summary>
        /// The scale a fade-in starts from and a fade-out ends at. With the centred origin, 0
        /// collapses the element to a point at its middle.
        /// </summary>
        private const double MinSizeRatio = 0.0;
        /// <summary>
        /// The peak scale of the plain fade-in, which overshoots the normal size of 1 by 10 percent
        /// before settling.
        /// </summary>
        private const double FadeInGrowSizeRatio = 1.1;

        /// <summary>
        /// ThreadStatic gives each thread its own monitor bound to that thread's dispatcher. A
        /// field initializer would run only once, so the field starts null on every thread and is
        /// filled lazily by GetNotifiersMonitorForCurrentThread.
        /// </summary>
        [ThreadStatic]
        private static PropertyChangeNotifiersMonitor _notifiersMonitor;

        public static bool GetIsFadeInOutEffectEnabled(DependencyObject dp)
        {
            return (bool) dp.GetValue(IsFadeInOutEffectEnabledProperty);
        }

        public static void SetIsFadeInOutEffectEnabled(DependencyObject dp, bool value)
        {
            dp.SetValue(IsFadeInOutEffectEnabledProperty, value);
        }

        /// <summary>
        /// Runs on every change of IsFadeInOutEffectEnabled. DispatchCleanup is requested whether
        /// the flag is being turned on or off, while only a true value registers VisibilityChanged
        /// for the element's Visibility property. Turning the flag off registers nothing here.
        /// </summary>
        private static void IsFadeInOutEffectEnabledChanged(DependencyObject sender,
                                                            DependencyPropertyChangedEventArgs e)
        {
            var frameworkElement = sender as FrameworkElement;

            // The property can be attached to any DependencyObject, but the Visibility, IsLoaded
            // and transform members used later require a FrameworkElement, so other targets are
            // ignored.
            if (frameworkElement == null)
            {
                return;
            }

            // Fetched from the thread-static field, so the registration goes to the monitor of the
            // thread that set the property.
            PropertyChangeNotifiersMonitor notifiersMonitor = GetNotifiersMonitorForCurrentThread();
            notifiersMonitor.DispatchCleanup();

            if ((bool) e.NewValue)
            {
                notifiersMonitor.RegisterNotification(frameworkElement, "Visibility", VisibilityChanged);
            }
        }

        private static void VisibilityChanged(object sender, EventArgs e)
        {
            var frameworkElement = sender as FrameworkElement;

            if (frameworkElement == null)
            {
                return;
            }

            // Skips this change while a fade storyboard is running on the element, so a Visibility
            // change made during a fade does not start a second storyboard. One example is the
            // reset to Visible that PlayFadeOutStoryboard performs.
            if (FadeContext.IsFadeAnimationRunning(frameworkElement))
            {
                return;
            }

            // Only Visible leads to the fade-in; Hidden and Collapsed both take the fade-out
            // branch below.
            Visibility visibility = frameworkElement.Visibility;

            if (visibility == Visibility.Visible)
            {
                PlayFadeInStoryboard(frameworkElement);
            }
                // Fade-out only occurs if framework element is loaded (because fade-in always occurs on the first load)
            else if (frameworkElement.IsLoaded)
            {
                PlayFadeOutStoryboard(frameworkElement);
            }
        }

        public static int GetTriggerEffectCount(DependencyObject dp)
        {
            return (int) dp.GetValue(TriggerEffectCountProperty);
        }

        public static void SetTriggerEffectCount(DependencyObject dp, int value)
        {
            dp.SetValue(TriggerEffectCountProperty, value);
        }

        public static object GetTriggerValue(DependencyObject dp)
        {
            return dp.GetValue(TriggerValueProperty);
        }

        public static void SetTriggerValue(DependencyObject dp, object value)
        {
            dp.SetValue(TriggerValueProperty, value);
        }

        /// <summary>
        /// Decides from the new TriggerValue whether to play the pulse effect. The order of the
        /// checks matters: the element type comes first, then a running fade, then the kind of
        /// value. This handler keeps nothing from a change it skips.
        /// </summary>
        private static void TriggerValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var frameworkElement = sender as FrameworkElement;

            if (frameworkElement == null)
            {
                return;
            }

            if (FadeContext.IsFadeAnimationRunning(frameworkElement))
            {
                // Wait until fade-in or fade-out finished (so callback is triggered by fade-in/fade-out eventually set trigger value)
                return;
            }

            // Starts false, so a value that matches no branch plays nothing. This includes null or
            // any other value when no converter is set.
            var doEffect = false;

            if (e.NewValue is Visibility)
            {
                // A Visibility value fires only on elements without the fade effect. It then fires
                // either on the first assignment (old value null, whatever the new Visibility is)
                // or on a change from non-Visible to Visible. For example, Collapsed to Visible
                // fires, while Visible to Hidden and Hidden to Collapsed do not.
                doEffect = !GetIsFadeInOutEffectEnabled(frameworkElement)
                           && (e.OldValue == null
                               || ((Visibility) e.NewValue == Visibility.Visible
                                   && (Visibility) e.OldValue != Visibility.Visible));
            }
            else if (e.NewValue is bool)
            {
                // A bool fires only on a change to true; a change to false plays nothing.
                doEffect = (bool) e.NewValue;
            }
            else if (GetTriggerValueConverter(frameworkElement) != null)
            {
                // Anything else, null included, goes to the converter, which is asked for a bool
                // with the invariant culture. Only a boxed true fires, so a null, false or
                // non-bool result plays nothing.
                IValueConverter converter = GetTriggerValueConverter(frameworkElement);
                object param = GetTriggerValueConverterParameter(frameworkElement);
                object convertedValue = converter.Convert(e.NewValue, typeof (bool), param,
                                                          CultureInfo.InvariantCulture);
                doEffect = convertedValue is bool && (bool) convertedValue;
            }

            if (doEffect)
            {
                PlayTriggerEffectStoryboard(frameworkElement);
            }
        }

        public static IValueConverter GetTriggerValueConverter(DependencyObject dp)
        {
            return (IValueConverter) dp.GetValue(TriggerValueConverterProperty);
        }

        public static void SetTriggerValueConverter(DependencyObject dp, IValueConverter value)
        {
            dp.SetValue(TriggerValueConverterProperty, value);
        }

        public static object GetTriggerValueConverterParameter(DependencyObject dp)
        {
            return dp.GetValue(TriggerValueConverterParameterProperty);
        }

        public static void SetTriggerValueConverterParameter(DependencyObject dp, object value)
        {
            dp.SetValue(TriggerValueConverterParameterProperty, value);
        }

        /// <summary>
        /// Returns this thread's monitor, creating it on first use with
        /// Dispatcher.CurrentDispatcher, the dispatcher of the calling thread. Later calls on the
        /// same thread get the same instance.
        /// </summary>
        private static PropertyChangeNotifiersMonitor GetNotifiersMonitorForCurrentThread()
        {
            PropertyChangeNotifiersMonitor notifiersMonitor = _notifiersMonitor;

            if (notifiersMonitor == null)
            {
                notifiersMonitor = _notifiersMonitor = new PropertyChangeNotifiersMonitor(Dispatcher.CurrentDispatcher);
            }

            return notifiersMonitor;
        }

        /// <summary>
        /// Plays the pulse at normal size. With FillBehavior.Stop, the animated ScaleX and ScaleY
        /// drop back to their base values when the storyboard ends. Those base values are the 1, 1
        /// of the transform set below, so the element finishes at its normal size.
        /// </summary>
        private static void PlayTriggerEffectStoryboard(FrameworkElement frameworkElement)
        {
            if (!AnimationsHelper.GetOptionalAnimationsEnabled(frameworkElement))
            {
                return;
            }

            // The storyboard
            var storyboard = new Storyboard {FillBehavior = FillBehavior.Stop};

            // Add size scaling keyframes
            storyboard.AddTriggerEffectAnimation(frameworkElement, false);

            // Before starting, set scaling to the original size value
            frameworkElement.RenderTransform = new ScaleTransform(1, 1);
            // The ScaleTransform above replaces whatever RenderTransform the element had. The 0.5,
            // 0.5 origin makes the scaling happen around the element's centre instead of its
            // top-left corner.
            frameworkElement.RenderTransformOrigin = new Point(0.5, 0.5);

            // Start the animating storyboard
            FadeInContext.Attach(frameworkElement, storyboard);
            // Begin comes after the transform is in place, because the storyboard's property paths
            // go through RenderTransform to ScaleTransform and need that ScaleTransform to exist.
            storyboard.Begin();
        }

        /// <summary>
        /// Plays the entrance. When TriggerValue is non-null it uses the pulses with fade-in,
        /// falling back to the plain fade-in when TriggerEffectCount is 0; otherwise it plays the
        /// plain fade-in.
        /// </summary>
        private static void PlayFadeInStoryboard(FrameworkElement frameworkElement)
        {
            if (!AnimationsHelper.GetOptionalAnimationsEnabled(frameworkElement))
            {
                return;
            }

            // The storyboard
            var storyboard = new Storyboard {FillBehavior = FillBehavior.Stop};

            // Add size scaling keyframes
            if (GetTriggerValue(frameworkElement) != null)
            {
                // Passing true adds an opacity animation to each pulse and shifts the first
                // pulse's keyframes by 0.1 s.
                storyboard.AddTriggerEffectAnimation(frameworkElement, true);
            }
            else
            {
                storyboard.AddFadeInAnimation(frameworkElement);
            }

            // Before starting, set scaling to the minimum size value
            frameworkElement.RenderTransform = new ScaleTransform(MinSizeRatio, MinSizeRatio);
            // Starting at scale 0 makes the first keyframe of either animation grow from nothing,
            // because a keyframe animation interpolates from the property's current value to its
            // first keyframe.
            frameworkElement.RenderTransformOrigin = new Point(0.5, 0.5);

            // Start the animating storyboard
            FadeInContext.Attach(frameworkElement, storyboard);
            storyboard.Begin();
        }

        /// <summary>
        /// Plays the exit. Scale goes from 1 to 0 and opacity from 1 to 0, both linearly over 200
        /// ms around the centre.
        /// </summary>
        private static void PlayFadeOutStoryboard(FrameworkElement frameworkElement)
        {
            if (!AnimationsHelper.GetOptionalAnimationsEnabled(frameworkElement))
            {
                return;
            }

            // The storyboard
            var storyboard = new Storyboard {FillBehavior = FillBehavior.Stop};
            // Keep this call before the Visibility reset below. VisibilityChanged returns early
            // only when FadeContext.IsFadeAnimationRunning reports the element, and the reset to
            // Visible is itself a Visibility change.
            FadeOutContext.Attach(frameworkElement, storyboard);

            // We need to set the visibility part of fade-out operation to Visible so there is no glitch
            frameworkElement.Visibility = Visibility.Visible;

            // Scale from size to minimum size
            var scaleKeyFrames = new DoubleKeyFrameCollection
                                 {
                                     new LinearDoubleKeyFrame
                                     {
                                         // This single keyframe makes the animation run from the
                                         // current scale down to 0 at 200 ms. The current scale is
                                         // 1, from the transform set before Begin, so at 100 ms
                                         // the scale is 0.5.
                                         Value = MinSizeRatio,
                                         KeyTime = KeyTime.FromTimeSpan(
                                             TimeSpan.FromMilliseconds(
                                                 ShrinkDurationMillis))
                                     }
                                 };

            // Set render transforms
            var scaleXAnimation = new DoubleAnimationUsingKeyFrames {KeyFrames = scaleKeyFrames};
            // The same keyframe collection drives the X and the Y animation, so the element
            // shrinks uniformly.
            Storyboard.SetTarget(scaleXAnimation, frameworkElement);
            Storyboard.SetTargetProperty(scaleXAnimation,
                                         new PropertyPath("(FrameworkElement.RenderTransform).(ScaleTransform.ScaleX)"));

            var scaleYAnimation = new DoubleAnimationUsingKeyFrames {KeyFrames = scaleKeyFrames};
            Storyboard.SetTarget(scaleYAnimation, frameworkElement);
            Storyboard.SetTargetProperty(scaleYAnimation,
                                         new PropertyPath("(FrameworkElement.RenderTransform).(ScaleTransform.ScaleY)"));

            // Add opacity-dimming keyframes
            var fadeAnimation = new DoubleAnimationUsingKeyFrames();
            var opacityKeyFrames = new DoubleKeyFrameCollection
                                   {
                                       new LinearDoubleKeyFrame
                                       {
                                           // Opacity is forced to 1 at time 0 instead of starting
                                           // from its previous value, then falls linearly to 0 at
                                           // 200 ms in step with the scale.
                                           Value = 1.0,
                                           KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0))
                                       },
                                       new LinearDoubleKeyFrame
                                       {
                                           Value = 0.0,
                                           KeyTime =
                                               KeyTime.FromTimeSpan(
                                                   TimeSpan.FromMilliseconds(
                                                       ShrinkDurationMillis))
                                       }
                                   };
            fadeAnimation.KeyFrames = opacityKeyFrames;
            Storyboard.SetTarget(fadeAnimation, frameworkElement);
            Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath("(UIElement.Opacity)"));

            // Add children to store board
            storyboard.Children.Add(scaleXAnimation);
            storyboard.Children.Add(scaleYAnimation);
            storyboard.Children.Add(fadeAnimation);

            // Before starting, set scaling to the original size value
            frameworkElement.RenderTransform = new ScaleTransform(1, 1);
            // The 1, 1 transform must be in place before Begin, because the single scale keyframe
            // interpolates from it and the property paths need a ScaleTransform to resolve.
            frameworkElement.RenderTransformOrigin = new Point(0.5, 0.5);

            // Start the animating storyboard
            storyboard.Begin();
        }

        /// <summary>
        /// Builds the plain entrance. Both axes grow from the start scale set by the caller to 1.1
        /// at 300 ms and settle to 1 at 500 ms, while opacity rises from 0 to 1 over the first 300
        /// ms. With the caller's start scale of 0, at 150 ms the element is at scale 0.55 and
        /// opacity 0.5. AddTriggerEffectAnimation also uses it when the pulse count is 0.
        /// </summary>
        private static void AddFadeInAnimation(this Storyboard storyboard, FrameworkElement frameworkElement)
        {
            // Add scaling keyframes
            var scaleKeyFrames = new DoubleKeyFrameCollection
                                 {
                                     new LinearDoubleKeyFrame
                                     {
                                         Value = FadeInGrowSizeRatio,
                                         KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(GrowDurationMillis))
                                     },
                                     new LinearDoubleKeyFrame
                                     {
                                         Value = 1,
                                         KeyTime =
                                             KeyTime.FromTimeSpan(
                                                 TimeSpan.FromMilliseconds(GrowDurationMillis +
                                                                           ShrinkDurationMillis))
                                     }
                                 };

            // Set render transforms
            var scaleXAnimation = new DoubleAnimationUsingKeyFrames {KeyFrames = scaleKeyFrames};
            Storyboard.SetTarget(scaleXAnimation, frameworkElement);
            Storyboard.SetTargetProperty(scaleXAnimation,
                                         new PropertyPath("(FrameworkElement.RenderTransform).(ScaleTransform.ScaleX)"));

            // Shares the X keyframes, so both axes follow the same 0 to 1.1 to 1 curve.
            var scaleYAnimation = new DoubleAnimationUsingKeyFrames {KeyFrames = scaleKeyFrames};
            Storyboard.SetTarget(scaleYAnimation, frameworkElement);
            Storyboard.SetTargetProperty(scaleYAnimation,
                                         new PropertyPath("(FrameworkElement.RenderTransform).(ScaleTransform.ScaleY)"));

            // Add opacity-dimming keyframes
            var fadeAnimation = new DoubleAnimationUsingKeyFrames();
            var opacityKeyFrames = new DoubleKeyFrameCollection
                                   {
                                       new LinearDoubleKeyFrame
                                       {
                                           // Opacity starts from an explicit 0 at time 0, so the
                                           // fade-in does not depend on the element's previous
                                           // opacity.
                                           Value = 0.0,
                                           KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0))
                                       },
                                       new LinearDoubleKeyFrame
                                       {
                                           Value = 1.0,
                                           KeyTime =
                                               KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(GrowDurationMillis))
                                       }
                                   };
            fadeAnimation.KeyFrames = opacityKeyFrames;
            Storyboard.SetTarget(fadeAnimation, frameworkElement);
            Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath("(UIElement.Opacity)"));

            // Add children to store board
            storyboard.Children.Add(scaleXAnimation);
            storyboard.Children.Add(scaleYAnimation);
            storyboard.Children.Add(fadeAnimation);
        }

        /// <summary>
        /// Appends one pair of scale animations per TriggerEffectCount. Each pulse swings through
        /// decaying values (1.35, 0.65, 1.35, 0.65, 1.3, 0.76, 1.18, 0.88, 1.06) and settles on 1,
        /// 1.4 s after its keyframe origin. When addFadeInEffect is true, each pulse also gets an
        /// opacity animation from 0 to 1.
        /// </summary>
        private static void AddTriggerEffectAnimation(this Storyboard storyboard, FrameworkElement frameworkElement,
                                                      bool addFadeInEffect)
        {
            // Retrieve repeat count
            int repeatCount = GetTriggerEffectCount(frameworkElement);
            // A count of zero adds no pulse. The fade-in storyboard then uses the plain fade-in
            // animation instead.
            if (repeatCount == 0)
            {
                if (addFadeInEffect)
                {
                    storyboard.AddFadeInAnimation(frameworkElement);
                }
                return;
            }

            // Delay if fade-in also required
            TimeSpan beginFasterMillis = addFadeInEffect ? TimeSpan.FromSeconds(0.1) : TimeSpan.FromSeconds(0);

            for (int i = 0; i < repeatCount; i++)
            {
                // Trace with fade-in and a count of 2. Pulse 0 has begin 0.1 s and BeginTime 0, so
                // its keyframes run from 0.25 s to 1.5 s. Pulse 1 has begin 0 and BeginTime 0.1 +
                // 0.9 = 1.0 s, so it runs from 1.15 s to 2.4 s. Without fade-in, the pulses start
                // at 0 and 0.9 s and end at 1.4 and 2.3 s. Consecutive pulses therefore overlap by
                // 0.5 s on the same ScaleX and ScaleY properties.
                TimeSpan begin = (i == 0) ? beginFasterMillis : TimeSpan.FromSeconds(0);
                TimeSpan beginFaster = (i != 0) ? beginFasterMillis : TimeSpan.FromSeconds(0);

                // In a fade-in, the first pulse grows from the start scale 0 to 1.35 over 0.25 s.
                // In a trigger-only storyboard, it swings from the base scale 1 to 1.35 over 0.15
                // s.
                var scaleKeyFrames = new DoubleKeyFrameCollection
                                     {
                                         // begin --> begin + 600
                                         new LinearDoubleKeyFrame
                                         {
                                             Value = 1.35,
                                             KeyTime =
                                                 KeyTime.FromTimeSpan(begin + TimeSpan.FromSeconds(0.15))
                                         },
                                         new LinearDoubleKeyFrame
                                         {
                                             Value = 0.65,
                                             KeyTime =
                                                 KeyTime.FromTimeSpan(begin + TimeSpan.FromSeconds(0.30))
                                         },
                                         new LinearDoubleKeyFrame
                                         {
                                             Value = 1.35,
                                             KeyTime =
                                                 KeyTime.FromTimeSpan(begin + TimeSpan.FromSeconds(0.45))
                                         },
                                         new LinearDoubleKeyFrame
                                         {
                                             Value = 0.65,
                                             KeyTime =
                                                 KeyTime.FromTimeSpan(begin + TimeSpan.FromSeconds(0.6))
                                         },
                                         // begin + 600-->begin + 900
                                         new LinearDoubleKeyFrame
                                         {
                                             Value = 1.3,
                                             KeyTime =
                                                 KeyTime.FromTimeSpan(begin + TimeSpan.FromSeconds(0.75))
                                         },
                                         new LinearDoubleKeyFrame
                                         {
                                             Value = 0.76,
                                             KeyTime =
                                                 KeyTime.FromTimeSpan(begin + TimeSpan.FromSeconds(0.9))
                                         },
                                         // begin + 900-->begin + 1200
                                         new LinearDoubleKeyFrame
                                         {
                                             Value = 1.18,
                                             KeyTime =
                                                 KeyTime.FromTimeSpan(
                                                     begin + TimeSpan.FromSeconds(1.05))
                                         },
                                         new LinearDoubleKeyFrame
                                         {
                                             Value = 0.88,
                                             KeyTime =
                                                 KeyTime.FromTimeSpan(begin + TimeSpan.FromSeconds(1.2))
                                         },
                                         // begin + 1200-->begin + 1400
                                         new LinearDoubleKeyFrame
                                         {
                                             Value = 1.06,
                                             KeyTime =
                                                 KeyTime.FromTimeSpan(begin + TimeSpan.FromSeconds(1.35))
                                         },
                                         new LinearDoubleKeyFrame
                                         {
                                             Value = 1,
                                             KeyTime =
                                                 KeyTime.FromTimeSpan(begin + TimeSpan.FromSeconds(1.4))
                                         }
                                     };

                // Set render transforms
                var scaleXAnimation = new DoubleAnimationUsingKeyFrames
                                      {
                                          BeginTime =
                                              beginFaster +
                                              TimeSpan.FromMilliseconds(i * 900),
                                          KeyFrames = scaleKeyFrames
                                      };
                // The X and Y animations share one keyframe collection and one BeginTime, so each
                // pulse scales the element uniformly.
                Storyboard.SetTarget(scaleXAnimation, frameworkElement);
                Storyboard.SetTargetProperty(scaleXAnimation,
                                             new PropertyPath(
                                                 "(FrameworkElement.RenderTransform).(ScaleTransform.ScaleX)"));

                var scaleYAnimation = new DoubleAnimationUsingKeyFrames
                                      {
                                          BeginTime =
                                              beginFaster +
                                              TimeSpan.FromMilliseconds(i * 900),
                                          KeyFrames = scaleKeyFrames
                                      };
                Storyboard.SetTarget(scaleYAnimation, frameworkElement);
                Storyboard.SetTargetProperty(scaleYAnimation,
                                             new PropertyPath(
                                                 "(FrameworkElement.RenderTransform).(ScaleTransform.ScaleY)"));

                storyboard.Children.Add(scaleXAnimation);
                storyboard.Children.Add(scaleYAnimation);

                // The opacity animation has no BeginTime, so each one starts with the storyboard.
                // The first (begin 0.1 s) reaches 1 at 0.2 s, and later ones (begin 0) reach it at
                // 0.1 s; all of them run in parallel on Opacity.
                if (addFadeInEffect)
                {
                    // Add opacity-dimming keyframes
                    var fadeAnimation = new DoubleAnimationUsingKeyFrames();
                    var opacityKeyFrames = new DoubleKeyFrameCollection
                                           {
                                               new LinearDoubleKeyFrame
                                               {
                                                   // The explicit 0 at time 0 makes each opacity
                                                   // animation start hidden, whatever the element's
                                                   // opacity was before.
                                                   Value = 0,
                                                   KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))
                                               },
                                               new LinearDoubleKeyFrame
                                               {
                                                   Value = 1,
                                                   KeyTime =
                                                       KeyTime.FromTimeSpan(begin + TimeSpan.FromSeconds(0.1))
                                               }
                                           };
                    fadeAnimation.KeyFrames = opacityKeyFrames;
                    Storyboard.SetTarget(fadeAnimation, frameworkElement);
                    Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath("(UIElement.Opacity)"));

                    storyboard.Children.Add(fadeAnimation);
                }
            }
        }
    }
}
