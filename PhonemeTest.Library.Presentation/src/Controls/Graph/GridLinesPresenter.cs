/*
 * Renders the graph's data-grid layer: a background rectangle with a border, grid lines for every
 * axis of the owning GraphControl, and optional symbols where vertical and horizontal grid lines
 * cross. OnRender draws only when a GraphControl is set and Layer is DataGrid, then hands off to
 * DrawDataGrid. That method walks each axis's ticks twice, first to build a guideline set that
 * snaps lines to device pixels, then to draw. During the second pass it collects the positions of
 * the drawn ticks into x and y lists. Non-major lines inside the range are drawn piecewise by
 * DrawScatteredLine, and the collected lists feed DrawCrossPoints, which runs last so the symbols
 * sit on top of the lines.
 */
namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class GridLinesPresenter : PresenterBase
    {
        /// <summary>
        /// Selects which layer this presenter draws, and only GridLayer.DataGrid produces output;
        /// AffectsRender makes a change to Layer trigger a new OnRender pass.
        /// </summary>
        public static readonly DependencyProperty LayerProperty = DependencyProperty.Register("Layer", typeof(GridLayer), typeof(GridLinesPresenter), new FrameworkPropertyMetadata(GridLayer.DataGrid, FrameworkPropertyMetadataOptions.AffectsRender));

        public GridLinesPresenter()
        {
            // Keeps the presenter from taking keyboard focus; it only draws.
            Focusable = false;
        }

        public GridLayer Layer
        {
            get { return (GridLayer)GetValue(LayerProperty); }
            set { SetValue(LayerProperty, value); }
        }

        public PathGeometry CompressionArea
        {
            get;
            private set;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (GraphControl == null)
            {
                return;
            }

            var layer = Layer;
            if (layer != GridLayer.DataGrid)
            {
                return;
            }

            DrawDataGrid(drawingContext);
        }

        /// <summary>
        /// Works in the presenter's own coordinates with the origin at the top left. xPoints
        /// gathers the positions of lines drawn for horizontal axes and yPoints those for vertical
        /// axes. Ticks outside the axis range are left out of both lists, although they still get
        /// guidelines.
        /// </summary>
        private void DrawDataGrid(DrawingContext drawingContext)
        {
            var xPoints = new List<double>();
            var yPoints = new List<double>();

            // Draw diagram background and border.
            var actualWidth = ActualWidth;
            var actualHeight = ActualHeight;

            // The background and border are skipped while either size is NaN; the grid lines below
            // are still drawn.
            if (!double.IsNaN(actualWidth) && !double.IsNaN(actualHeight))
            {
                var pen = new Pen(GraphControl.DiagramStrokeBrush, 1.0);
                pen.Freeze();

                // A 1.0-thick pen centred on a whole-pixel edge would straddle two pixels, so
                // guidelines offset by half the thickness (0.5) place the border on a single pixel
                // row or column. The set is pushed only around the rectangle and popped right
                // after it.
                var borderPenHalfThickness = pen.Thickness / 2.0;
                
                double[] guidelinesAdj_MasterPage = { borderPenHalfThickness, actualWidth + borderPenHalfThickness };
                double[] guidelinesOpposite = { borderPenHalfThickness, actualHeight + borderPenHalfThickness };

                var grid = new GuidelineSet(guidelinesAdj_MasterPage, guidelinesOpposite);

                drawingContext.PushGuidelineSet(grid);
                drawingContext.DrawRectangle(GraphControl.DiagramBackgroundBrush, pen, new Rect(0, 0, GraphControl.XAxis.Dimension, GraphControl.YAxis.Dimension));
                drawingContext.Pop();
            }

            // Each axis defines a grid; so iterate all axes to combine their grids.
            foreach (var axis in GraphControl.Axes)
            {
                // The grid colours are read as plain dependency property values; a value that is
                // not a Brush becomes null, and a pen with a null brush draws nothing.
                var minorLineBrush = axis.GetValue(Axis.MinorGridColorProperty) as Brush;
                var majorLineBrush = axis.GetValue(Axis.MajorGridColorProperty) as Brush;

                // Each pen takes its own kind's color and thickness.
                var majorPen = new Pen(majorLineBrush, axis.MajorGridLinesThickness);
                var minorPen = new Pen(minorLineBrush, axis.MinorGridLinesThickness);

                // Frozen pens can no longer be modified, so WPF can keep them in the render data
                // without tracking changes.
                majorPen.Freeze();
                minorPen.Freeze();

                var guidelines = new GuidelineSet();

                // Collect all ticks as guidelines for correct line height.
                foreach (var tick in axis.Ticks)
                {
                    if (tick.Type == TickType.Hidden)
                    {
                        continue;
                    }

                    // Horizontal axes produce vertical lines, so their positions become X
                    // guidelines shifted by +0.5, while vertical axes give Y guidelines shifted by
                    // -0.5. This makes thin lines snap to device pixels instead of blurring across
                    // two.
                    var position = axis.GetPositionByValue(tick.Value);

                    if (axis.Orientation == Orientation.Horizontal)
                    {
                        guidelines.GuidelinesX.Add(position + 0.5);
                    }
                    else
                    {
                        guidelines.GuidelinesY.Add(position - 0.5);
                    }
                }

                guidelines.Freeze();

                drawingContext.PushGuidelineSet(guidelines);

                // min/max and minX/maxX are the range ends of the Y and X axes. A non-major tick
                // equal to one of them gets one full-length DrawLine instead of going through
                // DrawScatteredLine.
                var min = GraphControl.YAxis.Min;
                var max = GraphControl.YAxis.Max;

                var minX = GraphControl.XAxis.Min;
                var maxX = GraphControl.XAxis.Max;

                // Draw all the lines.
                var dimension = GraphControl.XAxis.Dimension;

                var orientation = axis.Orientation;
                foreach (var tick in axis.Ticks)
                {
                    // Hidden ticks and ticks outside the axis range draw nothing and are not
                    // recorded for cross points. Passing true to GetPositionByValue coerces the
                    // value into the axis range first.
                    if (tick.Type == TickType.Hidden || !axis.IsInRange(tick.Value))
                    {
                        continue;
                    }

                    var pen = tick.Type == TickType.Major ? majorPen : minorPen;
                    var position = axis.GetPositionByValue(tick.Value, true);

                    // A tick whose value is exactly zero uses the axis's ZeroLineBrush when one is
                    // set, keeping the thickness of the major or minor pen it replaces; a new
                    // frozen pen is made for each such tick.
                    if (tick.Value == 0 && axis.ZeroLineBrush != null)
                    {
                        pen = new Pen(axis.ZeroLineBrush, pen.Thickness);
                        pen.Freeze();
                    }

                    // Vertical axes give horizontal lines at y = position spanning the X axis
                    // dimension, and horizontal axes give vertical lines at x = position spanning
                    // ActualHeight. Each non-major line inside the range is split at the major
                    // ticks of the other main axis.
                    if (orientation == Orientation.Vertical)
                    {
                        if (tick.Type != TickType.Hidden)
                        {
                            yPoints.Add(position);
                        }

                        if (tick.Type == TickType.Major || tick.Value == min || tick.Value == max)
                        {
                            drawingContext.DrawLine(pen, new Point(0, position), new Point(dimension, position));
                        }
                        else
                        {
                            DrawScatteredLine(drawingContext, pen, position, GraphControl.XAxis);
                        }
                    }
                    else
                    {
                        if (tick.Type != TickType.Hidden)
                        {
                            xPoints.Add(position);
                        }

                        if (tick.Type == TickType.Major || tick.Value == minX || tick.Value == maxX)
                        {
                            drawingContext.DrawLine(pen, new System.Windows.Point(position, 0), new System.Windows.Point(position, actualHeight));
                        }
                        else
                        {
                            DrawScatteredLine(drawingContext, pen, position, GraphControl.YAxis);
                        }
                    }
                }

                drawingContext.Pop();
            }

            // Cross points are drawn only when a symbol other than Symbols.Empty is set.
            if (GraphControl.CrossPointSymbol != null && GraphControl.CrossPointSymbol != Symbols.Empty)
            {
                DrawCrossPoints(drawingContext, GraphControl.CrossPointSymbol, xPoints, yPoints);
            }
        }

        /// <summary>
        /// Draws a line at pos running along the given axis as a chain of segments that break at
        /// each distinct major tick position of that axis. previous starts at the position of Min
        /// (Max when inverse), and the ticks are visited in the matching order, so the segments
        /// follow on from one another. A tick at the same position as previous adds no zero-length
        /// segment. Example on a non-inverse linear X axis from 0 to 250 with dimension 250 and
        /// major ticks 0, 100, 200: the tick at 0 is skipped, then segments 0-100 and 100-200 are
        /// drawn, then the tail 200-250.
        /// </summary>
        private static void DrawScatteredLine(DrawingContext drawingContext, Pen pen, double pos, Axis axis)
        {
            var isHorizontal = axis.Orientation == Orientation.Horizontal;

            var previous = axis.GetPositionByValue(axis.IsInverse ? axis.Max : axis.Min, true);

            var ticks = axis.IsInverse ? axis.Ticks.OrderByDescending(t => t.Value) : axis.Ticks.OrderBy(t => t.Value);
            foreach (var tick in ticks)
            {
                if (tick.Type != TickType.Major)
                {
                    continue;
                }

                var value = axis.GetPositionByValue(tick.Value, true);

                if (previous != value)
                {
                    if(isHorizontal)
                    {
                        drawingContext.DrawLine(pen, new Point(previous + 0, pos), new Point(value - 0, pos));
                    }
                    else
                    {
                        drawingContext.DrawLine(pen, new Point(pos, previous - 0), new Point(pos, value + 0));
                    }

                    previous = value;
                }
            }

            // The tail closes the gap from the last major tick to the far end, which is the axis
            // dimension for a horizontal axis and 0, the top, for a vertical one.
            if (isHorizontal)
            {
                // Tail line..
                drawingContext.DrawLine(pen, new Point(previous + 0, pos), new Point(axis.Dimension, pos));
            }
            else
            {
                drawingContext.DrawLine(pen, new Point(pos, previous + 0), new Point(pos, 0));
            }
        }

        /// <summary>
        /// Stamps symbol.Geometry once for every pairing of an x and a y position, translated so
        /// the geometry's origin lands on the crossing. For example, 3 x positions and 4 y
        /// positions give 12 symbols, and an empty list gives none. Guidelines half a pixel on
        /// either side of each position keep the symbols pixel-aligned.
        /// </summary>
        private void DrawCrossPoints(DrawingContext drawingContext, Symbol symbol, IEnumerable<double> xPoints, IEnumerable<double> yPoints)
        {
            var gl = new GuidelineSet();
            foreach (var xPoint in xPoints)
            {
                var xP = xPoint;
                gl.GuidelinesX.Add(xP - 0.5);
                gl.GuidelinesX.Add(xP + 0.5);
            }

            foreach (var yPoint in yPoints)
            {
                var yP = yPoint;
                gl.GuidelinesY.Add(yP - 0.5);
                gl.GuidelinesY.Add(yP + 0.5);
            }

            gl.Freeze();

            drawingContext.PushGuidelineSet(gl);

            var fill = symbol.Fill;
            var stroke = symbol.Stroke;

            // A non-null CrossPointBrush overrides the symbol's own colours: it fills the geometry
            // and also replaces the stroke, keeping the symbol's stroke thickness.
            if (GraphControl.CrossPointBrush != null)
            {
                fill = GraphControl.CrossPointBrush;
                stroke = new Pen(fill, symbol.Stroke.Thickness);
            }

            foreach (var xPoint in xPoints)
            {
                var x = xPoint;
                foreach (var yPoint in yPoints)
                {
                    var y = yPoint;
                    var tr = new TranslateTransform(x, y);
                    tr.Freeze();

                    // Each translation is pushed and popped per symbol so the offsets do not
                    // accumulate.
                    drawingContext.PushTransform(tr);
                    drawingContext.DrawGeometry(fill, stroke, symbol.Geometry);
                    drawingContext.Pop();
                }
            }

            drawingContext.Pop();
        }
    }
}
