namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Provides a bar graph datas serie.
    /// </summary>
    public class BarDataSerie : LineDataSerie
    {
        #region Public Constants

        /// <summary>
        /// Identifies the <see cref="Stroke"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
            "Stroke",
            typeof(Brush),
            typeof(DataSerie),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.AffectsRender,
                DataSerie.InvalidateDataSeriesPresenter));

        /// <summary>
        /// Identifies the <see cref="BarWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BarWidthProperty = DependencyProperty.Register(
            "BarWidth",
            typeof(double),
            typeof(BarDataSerie),
            new FrameworkPropertyMetadata(double.NaN));

        /// <summary>
        /// Identifies the <see cref="SpacingWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SpacingWidthProperty = DependencyProperty.Register(
            "SpacingWidth",
            typeof(double),
            typeof(BarDataSerie),
            new FrameworkPropertyMetadata(
                10.0));

        /// <summary>
        /// Identifies the <see cref="RoundedCornerRadius"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RoundedCornerRadiusProperty = DependencyProperty.Register(
            "RoundedCornerRadius",
            typeof(double),
            typeof(BarDataSerie),
            new FrameworkPropertyMetadata(double.NaN));

        #endregion

        #region Fields

        /// <summary>
        /// Maps each drawn bar rectangle to its point; rebuilt on every render and read by hit
        /// testing, so it reflects the last render only.
        /// </summary>
        readonly Dictionary<Rect, DataPoint> _barRegions = new Dictionary<Rect, DataPoint>();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BarDataSerie"/> class.
        /// </summary>
        public BarDataSerie()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BarDataSerie"/> class.
        /// </summary>
        /// <param name="barWidth">The width of a single bar.</param>
        public BarDataSerie(double barWidth)
        {
            this.BarWidth = barWidth;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BarDataSerie"/> class.
        /// </summary>
        /// <param name="foreground">The foreground.</param>
        public BarDataSerie(Brush foreground)
            : base(string.Empty, foreground)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the stroke.
        /// </summary>
        /// <value>The stroke.</value>
        [Description("Specifies the stroke color of the bars")]
        public Brush Stroke
        {
            get
            {
                return (Brush)this.GetValue(BarDataSerie.StrokeProperty);
            }

            set
            {
                this.SetValue(BarDataSerie.StrokeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the width of a single bar.
        /// </summary>
        /// <value>The width of a single bar.</value>
        [Description("Gets or sets the width of a single bar.")]
        public double BarWidth
        {
            get
            {
                return (double)this.GetValue(BarDataSerie.BarWidthProperty);
            }

            set
            {
                this.SetValue(BarDataSerie.BarWidthProperty, value);
            }
        }

        /// <summary>
        /// Get or sets the width of the spacing between two bars.
        /// </summary>
        /// <value>The width of the spacing.</value>
        [Description("Gets or sets the width of the spacing between two bars.")]
        public double SpacingWidth
        {
            get
            {
                return (double)this.GetValue(BarDataSerie.SpacingWidthProperty);
            }

            set
            {
                this.SetValue(BarDataSerie.SpacingWidthProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the radius of rounded corner of the bar.
        /// </summary>
        /// <value>The radius of rounded corner of the bar.</value>
        [Description("Gets or sets the radius of rounded corner of the bar.")]
        public double RoundedCornerRadius
        {
            get
            {
                return (double)this.GetValue(BarDataSerie.RoundedCornerRadiusProperty);
            }

            set
            {
                this.SetValue(BarDataSerie.RoundedCornerRadiusProperty, value);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Called when it's time to render the data serie.
        /// </summary>
        /// <param name="drawingContext">The drawing context.</param>
        /// <param name="graphControl">The graph control that will be used to do transformations.</param>
        /// <param name="clientArea">The client area we have to draw in.</param>
        /// <param name="sizeChanged"><c>true</c> if the size of the <paramref name="clientArea"/> has changed since the last render call; <c>false</c> otherwise.</param>
        public override void OnRender(DrawingContext drawingContext, GraphControl graphControl, Rect clientArea, bool sizeChanged)
        {
            if (this.DataPoints == null)
            {
                return;
            }

            // Cleared before drawing so hit testing never finds bars from an earlier layout; a
            // rect repeated within one render would make Add throw.
            this._barRegions.Clear();

            // Points sharing an X value form one group; each group is split into side-by-side bars
            // across one bar width.
            IEnumerable<double> xValues = this.DataPoints.Select(p => p.XInternal).Distinct();
            double barWidth = this.BarWidth;
            // Without an explicit width, the width comes from the pixel gap between the first two
            // distinct X values minus spacing, e.g. positions 100 and 160 with spacing 10 give 50.
            if (double.IsNaN(barWidth))
            {
                List<double> firstXValues = xValues.Take(2).ToList();
                if (firstXValues.Count > 1)
                {
                    var firstX = graphControl.XAxis.GetPositionByValue(firstXValues[0]);
                    var secondX = graphControl.XAxis.GetPositionByValue(firstXValues[1]);
                    // Uses the first two distinct X values, so grouped points do not collapse the gap.
                    barWidth = secondX - firstX - this.SpacingWidth;
                }
                else
                {
                    // With one X value the bar spans the whole client area except the spacing.
                    barWidth = clientArea.Width - this.SpacingWidth;
                }
            }

            foreach (double xValue in xValues)
            {
                double x = xValue;
                List<DataPoint> points = this.DataPoints.Where(p => p.XInternal == x).ToList();
                // Points whose X or Y is missing take no space, so the remaining bars share the
                // full width.
                var pointsCollection = points.Where(p => p.XInternal != DataPoint.Missing && !(p.YInternal == DataPoint.Missing)).ToList();
                if (pointsCollection.FirstOrDefault() == null)
                {
                    continue;
                }

                var x0 = graphControl.XAxis.GetPositionByValue(xValue);
                // For example, a width of 60 shared by three points gives 20 pixels per bar.
                double barIntervalWidth = barWidth / pointsCollection.Count;

                int i = 0;
                foreach (DataPoint point in pointsCollection)
                {
                    double y = graphControl.YAxis.GetPositionByValue(point.YInternal);

                    double thickness = this.StrokeThickness;
                    if (this.IsSelected)
                    {
                        thickness *= 2.0;
                    }

                    Brush stroke = point.Stroke ?? this.Stroke ?? this.Foreground;
                    var pen = new Pen(stroke, thickness) { DashStyle = this.DashStyle };
                    pen.Freeze();

                    // apply barIntervalWidth
                    double barX = x0 + i * barIntervalWidth;

                    // apply HorizontalAlignment
                    if (this.HorizontalAlignment != HorizontalAlignment.Center)
                    {
                        // calculate xInterval
                        var xInterval = 0.0;
                        if (this.DataPoints.Count > 1)
                        {
                            DataPoint firstPoint = this.DataPoints[0];
                            DataPoint secondPoint = this.DataPoints[1];

                            var firstX = graphControl.XAxis.GetPositionByValue(firstPoint.XInternal);
                            var secondX = graphControl.XAxis.GetPositionByValue(secondPoint.XInternal);
                            xInterval = secondX - firstX;
                        }

                        // For a non-centered alignment the group is centered in the gap to the
                        // next X position, not on the X position itself.
                        barX += (xInterval / 2.0) - (barWidth / 2.0);
                    }
                    else
                    {
                        // For a centered alignment the whole group is centered on its X position.
                        barX -= barWidth / 2.0;
                    }

                    // Bars grow from the point's OffsetY, or from zero when OffsetY is missing.
                    var dataSeriesOffset = 0.0;
                    if (point.OffsetY != DataPoint.Missing)
                    {
                        dataSeriesOffset = point.OffsetY;
                    }

                    var dataSeriesOffsetPosition = graphControl.YAxis.GetPositionByValue(dataSeriesOffset);
                    // The height is the distance from the offset baseline to the value, so
                    // negative values also get a positive height.
                    var barHeight = Math.Abs(dataSeriesOffsetPosition - y);
                    if (point.YInternal < 0.0)
                    {
                        // weird hack
                        y = dataSeriesOffsetPosition + 1.0;
                    }
                    else
                    {
                        y -= 1.0;
                    }

                    // Negative sizes are clamped to zero because Rect rejects negative width or
                    // height.
                    var barRect = new Rect(barX, y, Math.Max(0.0, barIntervalWidth), Math.Max(0.0, barHeight));
                    Brush fill = point.Fill ?? this.Foreground;

                    if (!double.IsNaN(this.RoundedCornerRadius))
                    {
                        var cornerRadius = new System.Windows.CornerRadius(0.0, 0.0, 0.0, 0.0);
                        // Only the outer corners of a group are rounded: the top ones for positive
                        // values and the bottom ones for negative values; a zero value gets no
                        // rounding.
                        if (point.YInternal > 0.0)
                        {
                            if (i == 0)
                            {
                                cornerRadius.TopLeft = this.RoundedCornerRadius;
                            }

                            if (i == pointsCollection.Count - 1)
                            {
                                cornerRadius.TopRight = this.RoundedCornerRadius;
                            }
                        }

                        if (point.YInternal < 0.0)
                        {
                            if (i == 0)
                            {
                                cornerRadius.BottomLeft = this.RoundedCornerRadius;
                            }

                            if (i == pointsCollection.Count - 1)
                            {
                                cornerRadius.BottomRight = this.RoundedCornerRadius;
                            }
                        }

                        if (pointsCollection.Count > 1 && i == pointsCollection.Count - 1)
                        {
                            // In a rounded group of more than one bar, the last bar is drawn
                            // without an outline.
                            pen = null;
                        }

                        drawingContext.DrawRoundedRectangle(fill, pen, barRect, cornerRadius);
                    }
                    else
                    {
                        drawingContext.DrawRectangle(fill, pen, barRect);
                    }

                    // Registered after drawing so Contains and FindDataPoint use exactly the drawn
                    // rectangles.
                    this._barRegions.Add(barRect, point);
                    i++;
                }
            }
        }

        /// <summary>
        /// Determines whether the specified position contains the position (cursor) on the screen.
        /// </summary>
        /// <param name="position">The position (cursor position in most cases)</param>
        /// <returns><c>true</c> if the point is in one of the bars; otherwise <c>false</c></returns>
        public override bool Contains(Point position)
        {
            return this._barRegions.Keys.Any(area => area.Contains(position));
        }

        /// <summary>
        /// Finds a data point with a distance less than a certain offset.
        /// </summary>
        /// <param name="center">The position to measure from.</param>
        /// <param name="captureArea">The capture area. The capture area typically a rectangle around the cursor.</param>
        /// <param name="mousePosition">The mouse position.</param>
        /// <returns>An instance of <see cref="DataPoint"/>; <c>null</c> if no point was near enough.</returns>
        public override DataPoint FindDataPoint(Point center, Rect captureArea, Point mousePosition)
        {
            if (this.DataPoints == null)
            {
                return null;
            }

            // Returns the first rectangle found under the mouse; where bars overlap, dictionary
            // order decides. The center and capture area are not used.
            foreach (Rect area in this._barRegions.Keys)
            {
                if (area.Contains(mousePosition))
                {
                    return this._barRegions[area];
                }
            }

            return null;
        }

        #endregion
    }
}
