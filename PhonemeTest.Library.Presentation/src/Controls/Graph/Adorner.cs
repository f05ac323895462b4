/*
 * Abstract base for elements drawn onto a GraphControl. Each carries a Layer, BehindDataSeries by
 * default, and subclasses supply Render, which receives a drawing context, the graph control and
 * an AdornerPresenter.
 */
using System.Windows;
using System.Windows.Media;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    public abstract class Adorner : FrameworkElement
    {
        public static readonly DependencyProperty LayerProperty =
            DependencyProperty.Register("Layer", typeof(AdornerLayer), typeof(Adorner), new FrameworkPropertyMetadata(AdornerLayer.BehindDataSeries));

        public AdornerLayer Layer
        {
            get { return (AdornerLayer)GetValue(LayerProperty); }
            set { SetValue(LayerProperty, value); }
        }

        internal abstract void Render(DrawingContext drawingContext, GraphControl graphControl, AdornerPresenter presenter);

        /// <summary>
        /// Empty by default; subclasses override it to react when the highlighted series changes.
        /// </summary>
        internal virtual void OnHighlightedSeriesChanged() { }
    }
}
