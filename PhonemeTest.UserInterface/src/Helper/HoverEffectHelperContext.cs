/*
 * Keeps track of the one hover storyboard running on a control by storing this context in a
 * private attached property on that control. HoverEffectHelper calls Attach before starting a
 * storyboard. Before starting the next one, it looks the context up with GetContext, stops its
 * storyboard and disposes it. Dispose removes the context from the control and unhooks the
 * Completed handler if one was added. When disposeOnCompleted is true, as for hover-out
 * storyboards, the context removes itself once the storyboard finishes. Otherwise, as for
 * hover-in, it stays until the next hover change replaces it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Norlebex.PhonemeTest.UserInterface.Helper
{
    /// <summary>
    /// Provides access to hover effect application context.
    /// </summary>
    public sealed class HoverEffectHelperContext : IDisposable
    {
        /// <summary>
        /// The null default means no storyboard is tracked for the control.
        /// </summary>
        private static readonly DependencyProperty ContextProperty =
            DependencyProperty.RegisterAttached("Context", typeof(HoverEffectHelperContext), typeof(HoverEffectHelperContext),
                                                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Set only when a Completed handler was added, so Dispose unsubscribes only in that case.
        /// </summary>
        private readonly bool _disposeOnCompleted;
        private readonly Control _control;

        /// <summary>
        /// Makes a second Dispose call do nothing.
        /// </summary>
        private bool _disposed;

        private HoverEffectHelperContext(Control control, Storyboard storyboard, bool disposeOnCompleted)
        {
            _control = control;
            Storyboard = storyboard;

            // Storing the context in the constructor is what makes it findable through GetContext;
            // any context already on the control is overwritten.
            SetContext(control, this);

            if (disposeOnCompleted)
            {
                _disposeOnCompleted = true;
                // The handler makes the context dispose itself when the storyboard ends, so it no
                // longer shows up through GetContext.
                storyboard.Completed += OnStoryboardCompleted;
            }
        }

        /// <summary>
        /// The returned object is already stored on the control, so callers may ignore it, as
        /// HoverEffectHelper does.
        /// </summary>
        internal static HoverEffectHelperContext Attach(Control control, Storyboard storyboard, bool disposeOnCompleted)
        {
            return new HoverEffectHelperContext(control, storyboard, disposeOnCompleted);
        }

        /// <summary>
        /// Gets the storyboard that currently applies the hover effect.
        /// </summary>
        public Storyboard Storyboard { get; private set; }

        /// <summary>
        /// Disposes resources used by this helper object.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            if (_disposeOnCompleted)
            {
                Storyboard.Completed -= OnStoryboardCompleted;
            }

            // After this, GetContext returns null for the control; the storyboard is not stopped
            // here, so DeleteStoryboard stops it first.
            _control.ClearValue(ContextProperty);

            _disposed = true;
        }

        /// <summary>
        /// Returns null when no context is attached to the object.
        /// </summary>
        internal static HoverEffectHelperContext GetContext(DependencyObject dp)
        {
            return (HoverEffectHelperContext)dp.GetValue(ContextProperty);
        }

        private static void SetContext(DependencyObject dp, HoverEffectHelperContext value)
        {
            dp.SetValue(ContextProperty, value);
        }

        private void OnStoryboardCompleted(object sender, EventArgs e)
        {
            Dispose();
        }
    }
}
