using System;
using System.Windows;
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    /// <summary>
    /// Very similar to <see cref="System.Windows.Controls.Canvas"/>, but arrange the children to 
    /// fit the entire area.
    /// </summary>
    public class FillPanel : Panel
    {
        /// <summary>
        /// Every child gets the same rect, which is the final size,
        /// so children overlap and fill the whole area.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            var rect = new Rect(0, 0, finalSize.Width,
                finalSize.Height);
            foreach (UIElement element in InternalChildren)
            {
                element.Arrange(rect);
            }
            return finalSize;
        }

        /// <summary>
        /// Each child is measured with the available size, and the result
        /// is the largest width and the largest height.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            var result = new Size();
            foreach (UIElement element in InternalChildren)
            {
                element.Measure(availableSize);
                result.Height = Math.Max(result.Height, element.DesiredSize.Height);
                result.Width = Math.Max(result.Width, element.DesiredSize.Width);
            }
            return result;
        }
    }
}
