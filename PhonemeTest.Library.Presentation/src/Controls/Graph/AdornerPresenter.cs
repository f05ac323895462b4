/*
 * Draws, during its own render pass, every adorner of the attached GraphControl whose Layer equals
 * this presenter's Layer, so presenters at different layers split the adorners between them; Layer
 * defaults to BehindDataSeries.
 */
using Norlebex.Core.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    public class AdornerPresenter : PresenterBase
    {
        public static readonly DependencyProperty LayerProperty = DependencyProperty.Register(
            "Layer", typeof(AdornerLayer), typeof(AdornerPresenter),
            new FrameworkPropertyMetadata(AdornerLayer.BehindDataSeries));


        public AdornerLayer Layer
        {
            get { return (AdornerLayer)GetValue(LayerProperty); }
            set { SetValue(LayerProperty, value); }
        }


        protected override void OnRender(DrawingContext drawingContext)
        {
            // Nothing is drawn until a graph control with an adorner collection is attached.
            if (GraphControl == null || GraphControl.Adorners == null) return;

            GraphControl.Adorners.Where(a => a.Layer == Layer).Foreach(a => a.Render(drawingContext, GraphControl, this));
        }
    }
}
