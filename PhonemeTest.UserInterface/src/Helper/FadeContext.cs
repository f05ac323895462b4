/*
 * Base for short-lived objects that track a fade animation on one element. Constructing one
 * subscribes to the storyboard's Completed event and stores the context on the element through a
 * private attached property; IsFadeAnimationRunning tests that stored reference. When the
 * storyboard completes, ClearValues removes the element's local RenderTransform and the stored
 * context, and the handler then unsubscribes.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.UserInterface.Helper
{
    public abstract class FadeContext
    {
        /// <summary>
        /// Private, so only this class and its subclasses, through GetContext, can read which fade
        /// is attached; a null value means no fade is in progress.
        /// </summary>
        private static readonly DependencyProperty ContextProperty = DependencyProperty.RegisterAttached("Context", typeof(FadeContext), typeof(FadeContext), new FrameworkPropertyMetadata(null));
        private readonly Storyboard _storyboard;

        protected FadeContext(FrameworkElement frameworkElement, Storyboard storyboard)
        {
            FrameworkElement = Guard.ArgumentNotNull(frameworkElement, "frameworkElement");
            _storyboard = Guard.ArgumentNotNull(storyboard, "storyboard");
            // The handler keeps this instance reachable from the storyboard until completion, even
            // if callers discard the returned object.
            _storyboard.Completed += OnStoryboardCompleted;
            SetContext(frameworkElement, this);
        }

        internal static bool IsFadeAnimationRunning(FrameworkElement frameworkElement)
        {
            var context = GetContext(frameworkElement);
            return context != null;
        }

        protected FrameworkElement FrameworkElement { get; private set; }

        /// <summary>
        /// Overrides restore their own properties first and then call this base version, so the
        /// context is removed last.
        /// </summary>
        protected virtual void ClearValues()
        {
            FrameworkElement.ClearValue(UIElement.RenderTransformProperty);
            FrameworkElement.ClearValue(ContextProperty);
        }

        protected static FadeContext GetContext(DependencyObject dp)
        {
            return (FadeContext)dp.GetValue(ContextProperty);
        }

        private void OnStoryboardCompleted(object sender, EventArgs e)
        {
            ClearValues();
            _storyboard.Completed -= OnStoryboardCompleted;
        }

        private static void SetContext(DependencyObject dp, FadeContext value)
        {
            dp.SetValue(ContextProperty, value);
        }
    }
}
