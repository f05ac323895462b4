/*
 * Marks an element as having a fade-in storyboard in progress, with no extra state to restore when
 * it completes.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace Norlebex.PhonemeTest.UserInterface.Helper
{
    internal sealed class FadeInContext : FadeContext
    {
        private FadeInContext(FrameworkElement frameworkElement, Storyboard storyboard) : base(frameworkElement, storyboard) { }

        /// <summary>
        /// The only way to create one; constructing it attaches the context to the element.
        /// </summary>
        internal static FadeInContext Attach(FrameworkElement frameworkElement, Storyboard storyboard)
        {
            return new FadeInContext(frameworkElement, storyboard);
        }
    }
}
