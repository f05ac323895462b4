/*
 * Tracks a fade-out on an element and, once the storyboard completes, puts back whatever
 * Visibility the element had locally when the fade began, before the base class clears its
 * transform and context.
 */
using System.Windows;
using System.Windows.Media.Animation;
using Visibility=System.Windows.Visibility;

namespace Norlebex.PhonemeTest.UserInterface.Helper
{
    internal sealed class FadeOutContext : FadeContext
    {
        private readonly object _localValueVisibility;

        private FadeOutContext(FrameworkElement frameworkElement, Storyboard storyboard) : base(frameworkElement, storyboard)
        {
            // ReadLocalValue yields a binding expression, a plain Visibility, or
            // DependencyProperty.UnsetValue when nothing is set locally; it is captured once, at
            // attach time.
            _localValueVisibility = frameworkElement.ReadLocalValue(UIElement.VisibilityProperty);
        }

        internal static FadeOutContext Attach(FrameworkElement frameworkElement, Storyboard storyboard)
        {
            return new FadeOutContext(frameworkElement, storyboard);
        }

        /// <summary>
        /// Unlike the base check, this is true only when the attached context is a fade-out, not a
        /// fade-in.
        /// </summary>
        internal static bool IsFadeOutAnimationRunning(FrameworkElement frameworkElement)
        {
            var context = GetContext(frameworkElement) as FadeOutContext;
            return context != null;
        }

        /// <summary>
        /// Restores in order of precedence: binding, multi-binding, plain value, else clear. For
        /// example, a captured local Collapsed is reassigned as Collapsed, and a captured binding
        /// is re-created from its ParentBinding; a value that was unset or of any other kind leaves
        /// Visibility cleared.
        /// </summary>
        protected override void ClearValues()
        {
            var bindingExpression = _localValueVisibility as System.Windows.Data.BindingExpression;
            var multiBindingExpression = _localValueVisibility as System.Windows.Data.MultiBindingExpression;
            var localValueVisibility = _localValueVisibility != DependencyProperty.UnsetValue ? _localValueVisibility as Visibility? : null;
            if (bindingExpression != null){
                FrameworkElement.SetBinding(UIElement.VisibilityProperty, bindingExpression.ParentBinding);
            } else if (multiBindingExpression != null){
                FrameworkElement.SetBinding(UIElement.VisibilityProperty, multiBindingExpression.ParentMultiBinding);
            } else if (localValueVisibility != null){
                FrameworkElement.Visibility = localValueVisibility.Value;
            }
            else{
                FrameworkElement.ClearValue(UIElement.VisibilityProperty);
            } 

            base.ClearValues();
        }
    }
}
