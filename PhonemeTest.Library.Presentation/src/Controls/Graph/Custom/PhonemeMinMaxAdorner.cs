/*
 * Draws per-phoneme minimum and maximum lines across a graph's plot area, with optional labels
 * beside the Y axis. The presenter width is split into equal columns, one per data point. A
 * horizontal line is drawn across each column at the point's Min or Max value, mapped through the
 * graph's Y axis. Lines and labels for the minimum appear only when MinText has text, and those
 * for the maximum only when MaxText has text. The labels sit at the last point's values, to the
 * left of the plot origin.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Norlebex.Core.Collections;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.Custom
{
    public class PhonemeMinMaxAdorner : Adorner
    {
        public static readonly DependencyProperty PhonemeDataPointsProperty =
            DependencyProperty.Register("PhonemeDataPoints", typeof (ObservableCollection<PhonemeDataPoint>),
                typeof (PhonemeMinMaxAdorner), new PropertyMetadata(null));

        public static readonly DependencyProperty LineBrushProperty =
            DependencyProperty.Register("LineBrush", typeof (Brush), typeof (PhonemeMinMaxAdorner), new PropertyMetadata(null));

        public static readonly DependencyProperty MaxTextProperty =
            DependencyProperty.Register("MaxText", typeof (string), typeof (PhonemeMinMaxAdorner), new PropertyMetadata(null));

        public static readonly DependencyProperty MinTextProperty =
            DependencyProperty.Register("MinText", typeof (string), typeof (PhonemeMinMaxAdorner), new PropertyMetadata(null));

        public Brush LineBrush
        {
            // The getters are private, so these values can be set from outside but read only by
            // the rendering code.
            private get { return (Brush) GetValue(LineBrushProperty); }
            set { SetValue(LineBrushProperty, value); }
        }

        public string MaxText
        {
            private get { return (string) GetValue(MaxTextProperty); }
            set { SetValue(MaxTextProperty, value); }
        }

        public string MinText
        {
            private get { return (string) GetValue(MinTextProperty); }
            set { SetValue(MinTextProperty, value); }
        }

        public ObservableCollection<PhonemeDataPoint> PhonemeDataPoints
        {
            private get { return (ObservableCollection<PhonemeDataPoint>) GetValue(PhonemeDataPointsProperty); }
            set { SetValue(PhonemeDataPointsProperty, value); }
        }

        internal override void Render(DrawingContext drawingContext, GraphControl graphControl, AdornerPresenter presenter)
        {
            // Returning early on an empty collection also keeps the column width from being
            // computed as a division by zero.
            if (PhonemeDataPoints == null || PhonemeDataPoints.Count == 0)
            {
                return;
            }

            var linePen = new Pen(LineBrush, 2);
            // The columns are equal width. For example, 400 px and 8 points give 50 px columns
            // starting at x 0, 50, 100 and so on.
            var phonemeWidth = presenter.ActualWidth/PhonemeDataPoints.Count;
            double pointX = 0; // Start from Left
            foreach (var point in PhonemeDataPoints)
            {
                if (!MinText.IsNullOrEmpty())
                {
                    var yPos = graphControl.YAxis.GetPositionByValue(point.MinValue);
                    var p1 = new Point(pointX, yPos);
                    var p2 = new Point(pointX + phonemeWidth, yPos);
                    drawingContext.DrawLine(linePen, p1, p2);
                }
                if (!MaxText.IsNullOrEmpty())
                {
                    var yPos = graphControl.YAxis.GetPositionByValue(point.MaxValue);
                    var p1 = new Point(pointX, yPos);
                    var p2 = new Point(pointX + phonemeWidth, yPos);
                    drawingContext.DrawLine(linePen, p1, p2);
                }
                pointX += phonemeWidth;
            }

            // Each label takes its height from the last data point, so it lines up with the
            // right-most column's line.
            if (!MinText.IsNullOrEmpty())
            {
                var yPos = graphControl.YAxis.GetPositionByValue(PhonemeDataPoints.Last().MinValue);
                DrawText(drawingContext, graphControl, MinText, yPos);
            }
            if (!MaxText.IsNullOrEmpty())
            {
                var yPos = graphControl.YAxis.GetPositionByValue(PhonemeDataPoints.Last().MaxValue);
                DrawText(drawingContext, graphControl, MaxText, yPos);
            }
        }

        private void DrawText(DrawingContext context, GraphControl graphControl, string text, double yPos)
        {
            var typeface = new Typeface(graphControl.FontFamily, FontStyles.Normal, FontWeights.Normal,
                FontStretches.Normal);
            var baseFormattedText = new FormattedText(text, System.Globalization.CultureInfo.InvariantCulture,
                FlowDirection.LeftToRight, typeface, graphControl.FontSize, new SolidColorBrush(Colors.White));

            // The label is placed entirely at negative x, left of the plot's origin. For example,
            // a label 30 px wide and 16 px tall at yPos 100 gives xPos -38. The box then spans x
            // -42 to -4 and y 90 to 110, the tick runs from -8 to 0, and the text starts at (-38,
            // 92).
            var xPos = -baseFormattedText.Width - 8; // Color Box offset to left
            context.DrawRoundedRectangle(LineBrush, new Pen(), new Rect(xPos - 4, yPos - 2 - baseFormattedText.Height/2,
                baseFormattedText.Width + 8, baseFormattedText.Height + 4), new CornerRadius(2));
            context.DrawLine(new Pen(LineBrush, 2), new Point(-8, yPos), new Point(0, yPos));
            context.DrawText(baseFormattedText, new Point(xPos, yPos - baseFormattedText.Height/2));
        }
    }
}
