/*
 * Searches depth first through the logical tree for the first element with a binding expression on
 * the given property, and returns that expression or null.
 */
using System.Windows;
using System.Windows.Data;
using JetBrains.Annotations;

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    public static class TreeHelper
    {
        [CanBeNull]
        public static BindingExpression FindBindingExpression([NotNull] FrameworkElement element,
            [NotNull] DependencyProperty dependencyProperty)
        {
            // The element itself is checked first; its children are searched only when it has
            // none. Children that are not a FrameworkElement, such as plain strings, are skipped.
            var expression = element.GetBindingExpression(dependencyProperty);
            if (expression == null)
            {
                var children = LogicalTreeHelper.GetChildren(element);
                foreach (var item in children)
                {
                    var child = item as FrameworkElement;
                    if (child == null)
                    {
                        continue;
                    }

                    expression = FindBindingExpression(child, dependencyProperty);
                    if (expression != null)
                    {
                        break;
                    }
                }
            }

            return expression;
        }
    }
}
