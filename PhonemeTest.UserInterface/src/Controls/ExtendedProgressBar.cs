/*
 * A progress bar that reports a percentage, can advance it on a timer between real updates, and
 * can be made to refuse lower values. Any change to Value, Minimum, Maximum, TimerTickTime or
 * TimerTickStepValue restarts the timer from the current Value and recomputes PercentageValue.
 * Each timer tick then adds TimerTickStepValue to TimerDependentValue and recomputes again, so
 * PercentageValue is derived from TimerDependentValue rather than from Value directly. Value
 * coercion is replaced for this type so that ProgressBar's own coercion runs first and the
 * CanDecline rule second.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    public class ExtendedProgressBar : ProgressBar
    {
        /// <summary>
        /// ProgressBar's coerce callback for Value is captured once here so OnCoerceValue can still
        /// apply it after the metadata override replaces it for this type.
        /// </summary>
        private static readonly CoerceValueCallback OriginalCoerceValueCallback;

        /// <summary>
        /// One timer per instance; it runs only while TimerTickTime is positive and is restarted by
        /// UpdateTimer.
        /// </summary>
        private readonly DispatcherTimer _dispatcherTimer;

        static ExtendedProgressBar()
        {
            // Metadata is read from ProgressBar so the override below keeps its default value and
            // changed callback and swaps only the coerce callback.
            var metadata = RangeBase.ValueProperty.GetMetadata(typeof(ProgressBar));
            OriginalCoerceValueCallback = metadata.CoerceValueCallback;

            RangeBase.ValueProperty.OverrideMetadata(typeof(ExtendedProgressBar), new FrameworkPropertyMetadata(metadata.DefaultValue, metadata.PropertyChangedCallback, OnCoerceValue));
        }

        public ExtendedProgressBar()
        {
            // Declining is allowed by default, so Value behaves as in a plain ProgressBar until
            // CanDecline is set to false.
            CanDecline = true;

            _dispatcherTimer = new DispatcherTimer();
            // The tick handler is attached once here; Interval and Start are left to UpdateTimer.
            _dispatcherTimer.Tick += DispatcherTimerTick;
        }


        // Property ShowPercentage
        public static readonly DependencyProperty ShowPercentageProperty =
            DependencyProperty.Register("ShowPercentage", typeof(bool), typeof(ExtendedProgressBar),
                                        new FrameworkPropertyMetadata(false));

        public bool ShowPercentage
        {
            get { return (bool)GetValue(ShowPercentageProperty); }
            set { SetValue(ShowPercentageProperty, value); }
        }


        // Property ShowIndicator
        public static readonly DependencyProperty ShowIndicatorProperty =
            DependencyProperty.Register("ShowIndicator", typeof(bool), typeof(ExtendedProgressBar),
                                        new PropertyMetadata(false));

        public bool ShowIndicator
        {
            get { return (bool)GetValue(ShowIndicatorProperty); }
            set { SetValue(ShowIndicatorProperty, value); }
        }


        // Property HorizontalOrientation
        public static readonly DependencyProperty HorizontalOrientationProperty =
            DependencyProperty.Register("HorizontalOrientation", typeof(Controls.HorizontalOrientation), typeof(ExtendedProgressBar),
                                        new FrameworkPropertyMetadata(Controls.HorizontalOrientation.LeftToRight));

        public HorizontalOrientation HorizontalOrientation
        {
            get { return (HorizontalOrientation)GetValue(HorizontalOrientationProperty); }
            set { SetValue(HorizontalOrientationProperty, value); }
        }


        // Property LabelVisibility
        public static readonly DependencyProperty LabelVisibilityProperty =
            DependencyProperty.Register("LabelVisibility", typeof(Visibility), typeof(ExtendedProgressBar),
                                        new FrameworkPropertyMetadata(Visibility.Collapsed));

        public Visibility LabelVisibility
        {
            get { return (Visibility)GetValue(LabelVisibilityProperty); }
            set { SetValue(LabelVisibilityProperty, value); }
        }


        // Property PercentageValue
        static private readonly DependencyPropertyKey PercentageValuePropertyKey =
            DependencyProperty.RegisterReadOnly("PercentageValue", typeof(Double), typeof(ExtendedProgressBar),
                                                new FrameworkPropertyMetadata(0.0));
        /// <summary>
        /// Only this class holds the key, so PercentageValue can be bound by others but is set only
        /// by UpdatePercentageValue.
        /// </summary>
        public static readonly DependencyProperty PercentageValueProperty = PercentageValuePropertyKey.DependencyProperty;

        public double PercentageValue
        {
            get { return (double)GetValue(PercentageValueProperty); }
            private set { SetValue(PercentageValuePropertyKey, value); }
        }


        // Property TimerDependentValue
        static private readonly DependencyPropertyKey TimerDependentValuePropertyKey =
            DependencyProperty.RegisterReadOnly("TimerDependentValue", typeof(Double), typeof(ExtendedProgressBar),
                                                new FrameworkPropertyMetadata(0.0));
        /// <summary>
        /// The estimated value between updates: UpdateTimer resets it to Value and each tick
        /// advances it.
        /// </summary>
        public static readonly DependencyProperty TimerDependentValueProperty = TimerDependentValuePropertyKey.DependencyProperty;

        public double TimerDependentValue
        {
            get { return (double)GetValue(TimerDependentValueProperty); }
            private set { SetValue(TimerDependentValuePropertyKey, value); }
        }


        // Property TimerTickTime
        public static readonly DependencyProperty TimerTickTimeProperty =
            DependencyProperty.Register("TimerTickTime", typeof(int), typeof(ExtendedProgressBar),
                                        new FrameworkPropertyMetadata(0, OnTimerTickTimeChanged));

        public int TimerTickTime
        {
            get { return (int)GetValue(TimerTickTimeProperty); }
            set { SetValue(TimerTickTimeProperty, value); }
        }

        /// <summary>
        /// Changing the interval restarts the timer and resets TimerDependentValue to Value.
        /// </summary>
        static private void OnTimerTickTimeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var progressBar = (ExtendedProgressBar)sender;
            progressBar.UpdateTimer();
        }


        // Property TimerTickStepValue
        public static readonly DependencyProperty TimerTickStepValueProperty =
            DependencyProperty.Register("TimerTickStepValue", typeof(double), typeof(ExtendedProgressBar),
                                        new FrameworkPropertyMetadata(0.0, OnTimerTickStepValueChanged));

        public double TimerTickStepValue
        {
            get { return (double)GetValue(TimerTickStepValueProperty); }
            set { SetValue(TimerTickStepValueProperty, value); }
        }

        /// <summary>
        /// A new step applies from a fresh start at Value, not on top of ticks already counted.
        /// </summary>
        static private void OnTimerTickStepValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var progressBar = (ExtendedProgressBar)sender;
            progressBar.UpdateTimer();
        }


        /// <summary>
        /// Range changes also restart the timer, which discards ticks counted so far, and the
        /// percentage is recomputed against the new range.
        /// </summary>
        protected override void OnMaximumChanged(double oldMaximum, double newMaximum)
        {
            base.OnMaximumChanged(oldMaximum, newMaximum);
            UpdateTimer();
            UpdatePercentageValue();
        }

        protected override void OnMinimumChanged(double oldMinimum, double newMinimum)
        {
            base.OnMinimumChanged(oldMinimum, newMinimum);
            UpdateTimer();
            UpdatePercentageValue();
        }

        /// <summary>
        /// The order matters: UpdateTimer must set TimerDependentValue to the new Value before
        /// UpdatePercentageValue reads it.
        /// </summary>
        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            UpdateTimer();
            UpdatePercentageValue();
        }

        /// <summary>
        /// Read by CoerceValue. This is a plain CLR property, so changing it does not re-coerce the
        /// current Value.
        /// </summary>
        public bool CanDecline { get; set; }
        private void DispatcherTimerTick(object sender, EventArgs e)
        {
            // The estimate is not capped here; a value past Maximum simply yields 100 percent.
            // Example: Value 40 and step 5 give 50 after two ticks.
            TimerDependentValue += TimerTickStepValue;
            UpdatePercentageValue();
        }

        private void UpdateTimer()
        {
            // Stopping first restarts the countdown, so the next tick comes a full interval after
            // this call.
            _dispatcherTimer.Stop();

            TimerDependentValue = Value;

            // Zero or a negative value disables ticking, and the percentage then follows Value
            // only.
            if (TimerTickTime > 0)
            {
                // TimerTickTime is in whole seconds; for example, 3 gives a tick every three
                // seconds.
                _dispatcherTimer.Interval = new TimeSpan(0, 0, TimerTickTime);
                _dispatcherTimer.Start();
            }
        }

        private void UpdatePercentageValue()
        {
            double percentage = 0.0;
            // A zero-width range leaves the percentage at 0 instead of dividing by zero.
            if (Math.Abs(Maximum - Minimum) > 0.0)
            {
                // Example: Minimum 20, Maximum 220 and TimerDependentValue 70 give 100 / 200 * 50
                // = 25.
                percentage = 100.0 / Math.Abs(Maximum - Minimum) * (TimerDependentValue - Minimum);
            }

            // Clamping keeps estimates outside the range, such as ticks past Maximum, within 0 to
            // 100.
            if (percentage < 0.0) percentage = 0.0;
            if (percentage > 100.0) percentage = 100.0;

            // Rounded to one decimal place with Math.Round's default rule, which rounds midpoints
            // to even.
            PercentageValue = Math.Round(percentage, 1);
        }

        /// <summary>
        /// ProgressBar's coercion runs first, then the CanDecline rule is applied to its result.
        /// </summary>
        static private object OnCoerceValue(DependencyObject d, object value)
        {
            var newValue = (double)value;

            if (OriginalCoerceValueCallback != null)
            {
                newValue = (double)OriginalCoerceValueCallback(d, value);
            }

            var progressBar = d as ExtendedProgressBar;
            if (progressBar != null)
            {
                newValue = progressBar.CoerceValue(newValue);
            }

            return newValue;
        }

        private double CoerceValue(double newValue)
        {
            // The comparison is with the current Value. With CanDecline false and Value 40, a
            // request for 30 is coerced to 40, while 55 passes.
            return CanDecline ? newValue : Math.Max(newValue, Value);
        }
    }
}
