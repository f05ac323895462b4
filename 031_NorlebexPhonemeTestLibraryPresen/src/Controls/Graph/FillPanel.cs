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
        /// Every child gets the same rect, which is the final size minus this panel's own Margin,
        /// so children overlap and fill the whole area.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            var rect = new Rect(Margin.Left, Margin.Top, finalSize.Width - (Margin.Left + Margin.Right),
                finalSize.Height - (Margin.Top + Margin.Bottom));
            foreach (UIElement element in InternalChildren)
            {
                element.Arrange(rect);
            }
            return finalSize;
        }

        /// <summary>
        /// Children are not measured here. Only their existing DesiredSize is read, and the result
        /// is the largest width and the largest height.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            var result = new Size();
            foreach (UIElement element in InternalChildren)
            {
                result.Height = Math.Max(result.Height, element.DesiredSize.Height);
                result.Width = Math.Max(result.Width, element.DesiredSize.Width);
            }
            return result;
        }
    }
}
