using System.Windows;

namespace Norlebex.PhonemeTest.UserInterface.Reporting.Controls
{
    /// <summary>
    /// Marks the element of a <see cref="FlowItems"/> panel into which the generated items are
    /// placed, e.g. &lt;TableRowGroup ctl:FlowItemsHost.IsItemsHost="True" /&gt;.
    /// </summary>
    public static class FlowItemsHost
    {
        public static readonly DependencyProperty IsItemsHostProperty =
            DependencyProperty.RegisterAttached("IsItemsHost", typeof(bool), typeof(FlowItemsHost),
                                                new FrameworkPropertyMetadata(false));

        public static bool GetIsItemsHost(DependencyObject element)
        {
            return (bool)element.GetValue(IsItemsHostProperty);
        }

        public static void SetIsItemsHost(DependencyObject element, bool value)
        {
            element.SetValue(IsItemsHostProperty, value);
        }

        /// <summary>
        /// Searches the panel element and its logical descendants, depth first, for the first
        /// content element marked as items host; null when there is none.
        /// </summary>
        public static FrameworkContentElement GetItemsHost(DependencyObject panelElement)
        {
            var contentElement = panelElement as FrameworkContentElement;
            if (contentElement != null && GetIsItemsHost(contentElement))
            {
                return contentElement;
            }

            foreach (var child in LogicalTreeHelper.GetChildren(panelElement))
            {
                var childElement = child as DependencyObject;
                if (childElement == null)
                {
                    continue;
                }

                var host = GetItemsHost(childElement);
                if (host != null)
                {
                    return host;
                }
            }

            return null;
        }
    }
}
