/*
 * Draws a series of bars, one per data point that has both an X and a Y value, on a GraphControl's
 * axes. Each bar grows from a baseline (the point's OffsetY or the axis minimum) up or down to its
 * value, and its horizontal extent comes either from BarEdges or from BarWidth. OnRender records
 * every drawn rectangle together with its point in _barRegions, and Contains and FindDataPoint
 * only search those recorded rectangles, so hit testing reflects the most recent render.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    public class FrequencyBarDataSerie : BarDataSerie
    {
        [Description("Specifies the bar band edges for drawing the bar widths")]
        public ObservableCollection<double> BarEdges
        {
            get { return (ObservableCollection<double>)GetValue(BarEdgesProperty); }
            set { SetValue(BarEdgesProperty, value); }
        }

        /// <summary>
        /// Bar i spans BarEdges[i] to BarEdges[i+1], so n bars need n+1 edges; any bar without both
        /// of its edges falls back to BarWidth.
        /// </summary>
        public static readonly DependencyProperty BarEdgesProperty =
            DependencyProperty.Register("BarEdges", typeof(ObservableCollection<double>), typeof(FrequencyBarDataSerie),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, DataSerie.InvalidateDataSeriesPresenter));

        [Description("Specifies whether to show negative values.")]
        public bool ShowNegativeValues
        {
            get { return (bool)GetValue(ShowNegativeValuesProperty); }
            set { SetValue(ShowNegativeValuesProperty, value); }
        }

        public static readonly DependencyProperty ShowNegativeValuesProperty =
            DependencyProperty.Register("ShowNegativeValues", typeof(bool), typeof(FrequencyBarDataSerie),
                new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender, DataSerie.InvalidateDataSeriesPresenter));

        /// <summary>
        /// Maps each drawn bar rectangle to its data point for hit testing; it is cleared at the
        /// start of every render.
        /// </summary>
        private readonly Dictionary<Rect, DataPoint> _barRegions = new Dictionary<Rect, DataPoint>();

        /// <summary>
        /// Renders the bars.
        /// </summary>
        /// <param name="drawingContext"></param>
        /// <param name="graphControl"></param>
        /// <param name="clientArea"></param>
        public override void OnRender(DrawingContext drawingContext, GraphControl graphControl, Rect clientArea, bool sizeChanged)
        {
            if (DataPoints == null) return;

            _barRegions.Clear();
            // Points with a missing X or Y are dropped first, so the index i and the BarEdges
            // lookup count only the points that are kept.
            List<DataPoint> dataPoints = DataPoints.Where(p => p.XInternal != DataPoint.Missing && p.YInternal != DataPoint.Missing).ToList();
            for (int i = 0; i < dataPoints.Count; i++)
            {
                DataPoint dataPoint = dataPoints[i];

                // This baseline is used only for the skip test below: it is the point's OffsetY
                // when that is present and above the axis minimum, and the axis minimum otherwise.
                double offsetY = dataPoint.OffsetY != DataPoint.Missing && dataPoint.OffsetY > graphControl.YAxis.Min ? dataPoint.OffsetY : graphControl.YAxis.Min;

                if ((!ShowNegativeValues && dataPoint.YInternal <= offsetY))
                    continue;

                // Get the values of the point on the control 
                double left = graphControl.XAxis.GetPositionByValue(dataPoint.XInternal);
                double top = graphControl.YAxis.GetPositionByValue(dataPoint.YInternal);

                double barLeft = left;
                double barRight = left + BarWidth;

                // Edges are clamped to the axis range before conversion, so a bar partly outside
                // the visible X range is cut at the axis edge.
                if (BarEdges != null && BarEdges.Count() > i + 1)
                {
                    var low = BarEdges[i];
                    var up = BarEdges[i + 1];


                    barLeft = graphControl.XAxis.GetPositionByValue(System.Math.Max(graphControl.XAxis.Min, low));
                    barRight = graphControl.XAxis.GetPositionByValue(System.Math.Min(graphControl.XAxis.Max, up));
                }

                double width = barRight - barLeft;

                // The drawing baseline differs from offsetY above: a missing OffsetY gives 0
                // rather than the axis minimum, which is then raised to the minimum when needed;
                // with YAxis.Min=-10 and no OffsetY, the skip test uses -10 but the bar grows from
                // 0.
                double offSetYForZero = 0;
                if (dataPoint.OffsetY != DataPoint.Missing)
                {
                    offSetYForZero = dataPoint.OffsetY;
                }
                offSetYForZero = System.Math.Max(graphControl.YAxis.Min, offSetYForZero);

                double offsetPx = graphControl.YAxis.GetPositionByValue(offSetYForZero);
                // Abs makes the height positive both for bars above the baseline and for bars
                // below it.
                double height = System.Math.Abs(offsetPx - top);

                // Set the top a little higher it height is negative (because of an offset for positive values)
                if (dataPoint.YInternal < 0)
                    top = offsetPx + 1; // Add one pixel for overcome a bug
                else
                    top -= 1; // Add one pixel for overcome a bug

                // Half of SpacingWidth is taken only from the right side of the bar; NaN means no
                // spacing.
                double spacing = 0;
                if (!double.IsNaN(SpacingWidth))
                {
                    spacing = SpacingWidth / 2;
                }

                width -= spacing;

                // Draw the bar 
                var rect = new Rect(barLeft, top, System.Math.Max(0, width), System.Math.Max(0, height));
                // A rectangle identical to one already drawn is skipped, so the first point keeps
                // that region.
                if (!_barRegions.ContainsKey(rect))
                {
                    Brush barBrush = dataPoint.Fill ?? this.Foreground;

                    // Only the outer corners of the first and last bars are rounded: the top
                    // corners for positive values and the bottom corners for negative ones, while
                    // a zero value stays square.
                    if (!double.IsNaN(RoundedCornerRadius))
                    {
                        var cornerRadius = new CornerRadius(0, 0, 0, 0);
                        if (dataPoint.YInternal > 0)
                        {
                            if (i == 0)
                            cornerRadius.TopLeft = RoundedCornerRadius;
                            if (i == dataPoints.Count - 1)
                            cornerRadius.TopRight = RoundedCornerRadius;
                        }
                        if (dataPoint.YInternal < 0)
                        {
                            if (i == 0)
                            cornerRadius.BottomLeft = RoundedCornerRadius;
                            if (i == dataPoints.Count - 1)
                            cornerRadius.BottomRight = RoundedCornerRadius;
                        }
                        // A null pen means bars are filled without an outline.
                        drawingContext.DrawRoundedRectangle(barBrush, null, rect, cornerRadius);
                    }
                    else
                    {
                        drawingContext.DrawRectangle(barBrush, null, rect);
                    }

                    _barRegions.Add(rect, dataPoint);
                }
            }
        }

        public override bool Contains(Point position)
        {
            // Only bars recorded during the last OnRender can be hit.
            foreach (Rect barRegion in _barRegions.Keys)
            {
                if (barRegion.Contains(position))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The center and captureArea arguments are not used; the first recorded bar that contains
        /// the mouse position wins.
        /// </summary>
        public override DataPoint FindDataPoint(Point center, Rect captureArea, Point mousePosition)
        {
            if (DataPoints == null) return null;
            foreach (Rect barRegion in _barRegions.Keys)
            {
                if (barRegion.Contains(mousePosition))
                {
                    return _barRegions[barRegion];
                }
            }
            return null;
        }
    }
}
