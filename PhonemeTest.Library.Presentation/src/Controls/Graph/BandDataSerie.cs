/*
 * Draws a filled band between an upper and a lower series of data points inside a GraphControl,
 * with a separate stroke along each bound. Replacing either bound collection, changing its
 * membership or changing any point's properties sets a dirty flag and notifies the owning
 * GraphControl. OnRender then sorts the points by XInternal, converts them to screen positions and
 * rebuilds the stroke and area geometries, but only when that flag is set or the size changed.
 * Points whose converted Y equals DataPoint.Missing split both strokes and band into separate
 * pieces. The area geometries serve both for filling and for hit-testing in Contains; an
 * alternative path fills the band column by column from interpolated bounds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;


namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    public class BandDataSerie : DataSerie
    {
        /// <summary>
        /// Screen-space geometries rebuilt by OnRender: one stroke geometry per run of points
        /// between Missing markers for each bound, and one closed band polygon per paired run.
        /// </summary>
        private IList<Geometry> _upperStrokeGeometries;
        private IList<Geometry> _lowerStrokeGeometries;
        private IList<Geometry> _hitTestGeometries;
        /// <summary>
        /// Bound points ordered by XInternal. These caches are set to null whenever a collection is
        /// replaced or its membership changes, and are rebuilt lazily by UpdateSortedPointsCache.
        /// </summary>
        private List<DataPoint> _upperBoundPointsSorted;
        private List<DataPoint> _lowerBoundPointsSorted;

        /// <summary>
        /// Dirty flag. It is set by every change handler and cleared only after OnRender has
        /// rebuilt all three geometry lists.
        /// </summary>
        private bool _hasChanges;

        /// <summary>
        /// When true and Fill is not a SolidColorBrush, OnRenderInternal fills the band with
        /// 1-unit-wide rectangles from DrawComplexGradient instead of the band polygons. Defaults
        /// to false.
        /// </summary>
        public bool IsOptimizedGradient
        {
            get { return (bool) GetValue(IsOptimizedGradientProperty); }
            set { SetValue(IsOptimizedGradientProperty, value); }
        }

        [Description("Gets or sets the data points that define the lower bound of the band.")]
        public ObservableCollection<DataPoint> LowerBoundPoints
        {
            get { return (ObservableCollection<DataPoint>) GetValue(LowerBoundPointsProperty); }
            set { SetValue(LowerBoundPointsProperty, value); }
        }

        [Description("Gets or sets the data points that define the lower bound of the band.")]
        public ObservableCollection<DataPoint> UpperBoundPoints
        {
            get { return (ObservableCollection<DataPoint>) GetValue(UpperBoundPointsProperty); }
            set { SetValue(UpperBoundPointsProperty, value); }
        }

        [Category("Brushes")]
        [Description("Gets and sets the fill brush")]
        public Brush Fill
        {
            get { return (Brush) GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        public Brush UpperStroke
        {
            get { return (Brush) GetValue(UpperStrokeProperty); }
            set { SetValue(UpperStrokeProperty, value); }
        }

        public Brush LowerStroke
        {
            get { return (Brush) GetValue(LowerStrokeProperty); }
            set { SetValue(LowerStrokeProperty, value); }
        }

        /// <summary>
        /// Null until the first rebuild in OnRender, so Contains and OnRenderInternal check for
        /// null before using it.
        /// </summary>
        protected IList<Geometry> HitTestGeometries
        {
            get { return _hitTestGeometries; }
        }

        public IList<Geometry> LowerStrokeGeometries
        {
            get { return _lowerStrokeGeometries; }
        }

        public IList<Geometry> UpperStrokeGeometries
        {
            get { return _upperStrokeGeometries; }
        }

        protected bool HasChanges
        {
            get { return _hasChanges; }
            set { _hasChanges = value; }
        }

        public BandDataSerie()
        {
        }

        /// <summary>
        /// Point data strings are turned into collections by ParsePoints. Each assignment of a
        /// bound collection runs DataPointsPropertyChanged, which subscribes to the collection and
        /// its points.
        /// </summary>
        public BandDataSerie(string caption, Brush upperStroke, Brush lowerStroke, Brush fill, string upperPointData,
            string lowerPointData)
        {
            Caption = caption;
            UpperStroke = upperStroke;
            LowerStroke = lowerStroke;
            Fill = fill;
            LowerBoundPoints = ParsePoints(lowerPointData);
            UpperBoundPoints = ParsePoints(upperPointData);
        }

        public override bool HasData
        {
            get
            {
                // Both bounds must be present and non-empty; one bound alone is not enough to form
                // a band.
                return LowerBoundPoints != null && LowerBoundPoints.Count > 0 &&
                       UpperBoundPoints != null && UpperBoundPoints.Count > 0;
            }
        }

        public override DataPoint FindDataPoint(Point center, Rect captureArea, Point mousePosition)
        {
            // Candidates come from both bounds merged with Union, which drops duplicates by
            // DataPoint equality. Only points inside captureArea are kept, ordered by distance to
            // center, so the nearest one wins; null means nothing was in the area.
            IOrderedEnumerable<DataPoint> candidates =
                LowerBoundPoints.Union(UpperBoundPoints).Where(p => captureArea.Contains((Point) p)).OrderBy(
                    p => p.GetDistance(center));
            return candidates.Count() > 0 ? candidates.First() : null;
        }

        /// <summary>
        /// Runs when either bound collection is replaced. It moves the collection and per-point
        /// subscriptions from the old collection to the new one, so points from a discarded
        /// collection stop marking this serie dirty.
        /// </summary>
        private static void DataPointsPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            BandDataSerie me = sender as BandDataSerie;

            if (me == null)
                return;

            if (e.OldValue != null)
            {
                ((ObservableCollection<DataPoint>) e.OldValue).CollectionChanged -= me.DataPointsCollectionChanged;
                foreach (DataPoint point in (ObservableCollection<DataPoint>) e.OldValue)
                    point.PropertyChanged -= me.OnDataPointChanged;
            }

            if (e.NewValue != null)
            {
                ((ObservableCollection<DataPoint>) e.NewValue).CollectionChanged += me.DataPointsCollectionChanged;
                foreach (DataPoint point in (ObservableCollection<DataPoint>) e.NewValue)
                    point.PropertyChanged += me.OnDataPointChanged;
            }

            // The owning GraphControl is found as the logical parent; when the serie is not
            // attached yet, only the local dirty state is updated.
            GraphControl owner = LogicalTreeHelper.GetParent(sender) as GraphControl;
            if (owner != null)
                owner.OnDataChanged();

            me._hasChanges = true;

            // The sorted caches must be cleared here because UpdateSortedPointsCache only rebuilds
            // a cache that is null; without this, rendering would keep using points from the old
            // collection.
            me.ClearSortedPointsCache();
            me.InvalidateLegendDataSeries();
        }

        /// <summary>
        /// Keeps point-level subscriptions in step with membership changes: added points get
        /// OnDataPointChanged, removed points lose it. It then marks the serie dirty and drops the
        /// sorted caches so the next render re-sorts.
        /// </summary>
        private void DataPointsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (DataPoint point in e.OldItems)
                {
                    point.PropertyChanged -= OnDataPointChanged;
                }
            }

            if (e.NewItems != null)
            {
                foreach (DataPoint point in e.NewItems)
                {
                    point.PropertyChanged += OnDataPointChanged;
                }
            }

            _hasChanges = true;


            GraphControl owner = LogicalTreeHelper.GetParent(this) as GraphControl;
            if (owner != null)
                owner.OnDataChanged();

            ClearSortedPointsCache();
        }

        /// <summary>
        /// Only sets the dirty flag and notifies the owner; the sorted caches are left as they are,
        /// so the next render reconverts the cached point objects with their current values.
        /// </summary>
        private void OnDataPointChanged(object sender, PropertyChangedEventArgs e)
        {
            GraphControl owner = LogicalTreeHelper.GetParent(this) as GraphControl;
            _hasChanges = true;
            if (owner != null)
                owner.OnDataChanged();
        }

        public override void OnRender(DrawingContext drawingContext, GraphControl graphControl, Rect clientArea,
            bool sizeChanged)
        {
            if (UpperBoundPoints == null ||
                LowerBoundPoints == null)
                return;

            // Geometry is rebuilt only when data changed or the client size changed, because
            // converted screen positions depend on both. Otherwise the stored geometries from the
            // previous rebuild are drawn again.
            if (_hasChanges || sizeChanged)
            {
                UpdateSortedPointsCache();

                List<Point> convertedLowerBoundPoints = BuildConvertedPointsList(graphControl, _lowerBoundPointsSorted);
                List<Point> convertedUpperBoundPoints = BuildConvertedPointsList(graphControl, _upperBoundPointsSorted);

                _lowerStrokeGeometries = BuildStrokeGeometries(convertedLowerBoundPoints);
                _upperStrokeGeometries = BuildStrokeGeometries(convertedUpperBoundPoints);
                _hitTestGeometries = BuildAreaGeometries(convertedLowerBoundPoints, convertedUpperBoundPoints);

                _hasChanges = false;
            }

            // The clip and the opacity are pushed here. OnRenderInternal pops the opacity after
            // the fill, and the Pop below removes the clip, so the pushes and pops must stay
            // balanced across both methods.
            drawingContext.PushClip(new RectangleGeometry(GetDataClipArea(clientArea)));
            drawingContext.PushOpacity(Opacity);
            OnRenderInternal(graphControl, drawingContext, clientArea);
            drawingContext.Pop();
        }

        /// <summary>
        /// Draws the fill first, then the lower stroke, then the upper stroke, so the strokes sit
        /// on top of the band.
        /// </summary>
        protected virtual void OnRenderInternal(GraphControl graphControl, DrawingContext drawingContext,
            Rect clientArea)
        {
            if (IsOptimizedGradient && (!(Fill is SolidColorBrush)))
            {
                DrawComplexGradient(graphControl, drawingContext);
            }
            else if (_hitTestGeometries != null)
            {
                // Each hit-test geometry is one closed band polygon from BuildAreaGeometries and
                // is filled with no pen.
                foreach (StreamGeometry geometry in _hitTestGeometries)
                {
                    drawingContext.DrawGeometry(Fill, null, geometry);
                }
            }

            // Removes the opacity pushed in OnRender, so the strokes below are drawn inside the
            // clip but without that opacity.
            drawingContext.Pop();

            Pen pen = new Pen(UpperStroke, StrokeThickness);
            Pen lowerPen = new Pen(LowerStroke, StrokeThickness);
            // Frozen pens cannot change afterwards and can be shared by all DrawGeometry calls in
            // this pass.
            pen.Freeze();
            lowerPen.Freeze();

            if (_lowerStrokeGeometries != null)
            {
                foreach (StreamGeometry geometry in _lowerStrokeGeometries)
                {
                    drawingContext.DrawGeometry(null, lowerPen, geometry);
                }
            }

            if (_upperStrokeGeometries != null)
            {
                foreach (StreamGeometry geometry in _upperStrokeGeometries)
                {
                    drawingContext.DrawGeometry(null, pen, geometry);
                }
            }
        }

        /// <summary>
        /// Splits both sorted lists at Missing markers and pairs the runs by position: the nth run
        /// of the upper bound with the nth run of the lower bound. Example: upper A,B,Missing,C and
        /// lower D,E,Missing,F give polygons A,B,E,D and C,F. When either run in a pair is empty,
        /// for instance after two consecutive Missing markers, that pair is skipped and the loop
        /// moves on to the next pair.
        /// </summary>
        private static IList<Geometry> BuildAreaGeometries(IList<Point> sortedLowerBoundPoints,
            IList<Point> sortedUpperBoundPoints)
        {
            List<Geometry> result = new List<Geometry>();
            if (sortedLowerBoundPoints.Count == 0 || sortedUpperBoundPoints.Count == 0)
            {
                return result;
            }

            int upperPointCount = sortedUpperBoundPoints.Count;
            int lowerPointCount = sortedLowerBoundPoints.Count;
            int upperIndex = 0;
            int lowerIndex = 0;

            while (upperIndex < upperPointCount && lowerIndex < lowerPointCount)
            {
                List<Point> upperBoundPointsBuffer = new List<Point>();
                List<Point> lowerBoundPointsBuffer = new List<Point>();

                while (upperIndex < upperPointCount)
                {
                    Point upperPoint = sortedUpperBoundPoints[upperIndex++];
                    if (upperPoint.Y == DataPoint.Missing)
                        break;
                    upperBoundPointsBuffer.Add(upperPoint);
                }

                while (lowerIndex < lowerPointCount)
                {
                    Point lowerPoint = sortedLowerBoundPoints[lowerIndex++];
                    if (lowerPoint.Y == DataPoint.Missing)
                        break;
                    lowerBoundPointsBuffer.Add(lowerPoint);
                }

                if (upperBoundPointsBuffer.Count == 0 || lowerBoundPointsBuffer.Count == 0)
                    continue;

                result.Add(GetGeometryFromPoints(ToPointEnumerable(upperBoundPointsBuffer, lowerBoundPointsBuffer),
                    true));
            }

            return result;
        }

        /// <summary>
        /// Yields the upper run from left to right and then the lower run from right to left, so
        /// the points walk once round the outline of the band instead of crossing over it.
        /// </summary>
        private static IEnumerable<Point> ToPointEnumerable(IList<Point> upperBoundPointsBuffer,
            IList<Point> lowerBoundPointsBuffer)
        {
            foreach (Point point in upperBoundPointsBuffer)
                yield return point;

            for (int i = lowerBoundPointsBuffer.Count - 1; i >= 0; i--)
            {
                yield return lowerBoundPointsBuffer[i];
            }
        }

        /// <summary>
        /// Builds a screen-X to screen-Y map for each bound, keeping only the first point for each
        /// X position. A point whose converted Y is Missing is stored as NaN, so interpolation
        /// across it gives NaN and that column is skipped.
        /// </summary>
        private void DrawComplexGradient(GraphControl graphControl, DrawingContext drawingContext)
        {
            Dictionary<double, double> lowerPoints = new Dictionary<double, double>();
            Dictionary<double, double> upperPoints = new Dictionary<double, double>();

            foreach (DataPoint lowerPoint in LowerBoundPoints)
            {
                var x = graphControl.XAxis.GetPositionByValue(lowerPoint.XInternal);
                var y = graphControl.YAxis.GetPositionByValue(lowerPoint.YInternal);
                if (graphControl.GetPositionByValue(lowerPoint).Y == DataPoint.Missing)
                    y = double.NaN;

                if (!lowerPoints.ContainsKey(x))
                {
                    lowerPoints.Add(x, y);
                }
            }

            foreach (DataPoint upperPoint in UpperBoundPoints)
            {
                var x = graphControl.XAxis.GetPositionByValue(upperPoint.XInternal);
                var y = graphControl.YAxis.GetPositionByValue(upperPoint.YInternal);
                if (graphControl.GetPositionByValue(upperPoint).Y == DataPoint.Missing)
                    y = double.NaN;

                if (!upperPoints.ContainsKey(x))
                {
                    upperPoints.Add(x, y);
                }
            }

            // With no positions at all there is nothing to interpolate, and Min and Max would
            // throw on an empty sequence, so the method returns here.
            var allPositions = lowerPoints.Keys.Union(upperPoints.Keys).Distinct();
            if (!allPositions.Any())
                return;

            // Steps one unit at a time from the smallest to the largest X, drawing a rectangle
            // from x to x+1 between the interpolated upper and lower Y. Because the test is x <
            // Max, positions 0 and 10 give columns starting at 0 through 9.
            for (double x = allPositions.Min(); x < allPositions.Max(); x++)
            {
                if (double.IsNaN(InterpolateValue(x, upperPoints)) || double.IsNaN(InterpolateValue(x, lowerPoints)))
                    continue;

                // A frozen guideline set is pushed around each column and popped after the
                // rectangle is drawn, so it applies only to that rectangle.
                GuidelineSet guidelines = new GuidelineSet();
                guidelines.GuidelinesX.Add(x);
                guidelines.GuidelinesX.Add(x + 2);
                guidelines.Freeze();
                drawingContext.PushGuidelineSet(guidelines);

                drawingContext.DrawRectangle(
                    Fill,
                    null,
                    new Rect(
                        new Point(x, InterpolateValue(x, upperPoints)),
                        new Point(x + 1, InterpolateValue(x, lowerPoints))
                        )
                    );

                drawingContext.Pop();
            }
        }

        /// <summary>
        /// Returns the stored Y for an exact X; otherwise interpolates linearly between the nearest
        /// key below and the nearest key above. Example: 0→100 and 10→200 with x = 4 gives
        /// relativePos 0.4 and 100 + 100 × 0.4 = 140. Outside the range of keys it returns NaN, and
        /// a NaN neighbour also yields NaN.
        /// </summary>
        private static double InterpolateValue(double x, Dictionary<double, double> pointList)
        {
            if (pointList.ContainsKey(x))
            {
                return pointList[x];
            }

            var possibleLowerXValues = pointList.Keys.Where(findX => findX < x).OrderByDescending(findX => findX);
            var possibleHigherXValues = pointList.Keys.Where(findX => findX > x).OrderBy(findX => findX);

            if (possibleLowerXValues.Count() > 0 && possibleHigherXValues.Count() > 0)
            {
                var lowerX = possibleLowerXValues.First();
                var higherX = possibleHigherXValues.First();

                var relativePos = (1.0/(higherX - lowerX))*(x - lowerX);
                return pointList[possibleLowerXValues.First()] +
                       (pointList[possibleHigherXValues.First()] - pointList[possibleLowerXValues.First()])*
                       relativePos;
            }

            return double.NaN;
        }

        /// <summary>
        /// Cuts the sorted points into runs at each Missing marker and turns every run into an open
        /// polyline. A leading, trailing or repeated Missing marker produces an empty geometry, and
        /// the result always holds at least one geometry.
        /// </summary>
        private static IList<Geometry> BuildStrokeGeometries(IList<Point> sortedPoints)
        {
            List<Geometry> result = new List<Geometry>();
            List<Point> buffer = new List<Point>(sortedPoints.Count);
            foreach (Point point in sortedPoints)
            {
                if (point.Y == DataPoint.Missing)
                {
                    result.Add(GetGeometryFromPoints(buffer, false));
                    buffer = new List<Point>(sortedPoints.Count);
                }
                else
                {
                    buffer.Add(point);
                }
            }
            result.Add(GetGeometryFromPoints(buffer, false));

            return result;
        }

        /// <summary>
        /// isArea chooses between a filled figure with unstroked segments and an unfilled figure
        /// with stroked segments. Points are consumed in the order given, and an empty sequence
        /// yields an empty geometry.
        /// </summary>
        private static StreamGeometry GetGeometryFromPoints(IEnumerable<Point> points, bool isArea)
        {
            StreamGeometry geometry = new StreamGeometry();

            using (StreamGeometryContext ctx = geometry.Open())
            {
                bool first = true;
                foreach (Point point in points)
                {
                    if (first)
                    {
                        ctx.BeginFigure(point, isArea, false);
                        first = false;
                    }
                    else
                    {
                        ctx.LineTo(point, !isArea, false);
                    }
                }
            }

            // Freezing makes the geometry read-only, so it can be kept in the fields and drawn
            // again on later renders without being rebuilt.
            geometry.Freeze();
            return geometry;
        }

        private void ClearSortedPointsCache()
        {
            _upperBoundPointsSorted = null;
            _lowerBoundPointsSorted = null;
        }

        /// <summary>
        /// Each cache is rebuilt only when it is null. OrderBy is a stable sort, so points that
        /// share an XInternal value keep their collection order. A missing collection gives an
        /// empty list, so the converters below need no null checks.
        /// </summary>
        private void UpdateSortedPointsCache()
        {
            if (_upperBoundPointsSorted == null)
            {
                ObservableCollection<DataPoint> sourceCollection = UpperBoundPoints;
                if (sourceCollection != null)
                    _upperBoundPointsSorted = sourceCollection.OrderBy(x => x.XInternal).ToList();
                else
                    _upperBoundPointsSorted = new List<DataPoint>(0);
            }

            if (_lowerBoundPointsSorted == null)
            {
                ObservableCollection<DataPoint> sourceCollection = LowerBoundPoints;
                if (sourceCollection != null)
                    _lowerBoundPointsSorted = sourceCollection.OrderBy(x => x.XInternal).ToList();
                else
                    _lowerBoundPointsSorted = new List<DataPoint>(0);
            }
        }

        /// <summary>
        /// Converts each data point to a screen position through the GraphControl's axes, keeping
        /// the sorted order; a missing value comes back with Y equal to DataPoint.Missing.
        /// </summary>
        private static List<Point> BuildConvertedPointsList(GraphControl graphControl, IList<DataPoint> sortedPoints)
        {
            List<Point> result = new List<Point>(sortedPoints.Count);
            foreach (DataPoint point in sortedPoints)
            {
                result.Add(graphControl.GetPositionByValue(point));
            }
            return result;
        }

        /// <summary>
        /// Hit-tests against the band polygons from the last rebuild, with an absolute tolerance of
        /// 5 units. The fill test is used only when Fill is set; the stroke test uses a pen built
        /// from UpperStroke and StrokeThickness. Before the first render there are no geometries,
        /// so the result is false.
        /// </summary>
        public override bool Contains(Point position)
        {
            Pen pen = new Pen(UpperStroke, StrokeThickness);
            if (_hitTestGeometries != null)
            {
                foreach (StreamGeometry geometry in _hitTestGeometries)
                {
                    if (Fill != null && geometry.FillContains(position, 5, ToleranceType.Absolute))
                        return true;
                    if (geometry.StrokeContains(pen, position, 5, ToleranceType.Absolute))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Both bound properties share DataPointsPropertyChanged, which moves subscriptions and
        /// invalidates cached geometry and sorted points when a collection is replaced.
        /// </summary>
        public static readonly DependencyProperty LowerBoundPointsProperty =
            DependencyProperty.Register("LowerBoundPoints",
                typeof(ObservableCollection<DataPoint>), typeof(BandDataSerie),
                new FrameworkPropertyMetadata(
                    null, DataPointsPropertyChanged));

        public static readonly DependencyProperty UpperBoundPointsProperty =
            DependencyProperty.Register("UpperBoundPoints",
                typeof(ObservableCollection<DataPoint>), typeof(BandDataSerie),
                new FrameworkPropertyMetadata(
                    null, DataPointsPropertyChanged));

        public static readonly DependencyProperty UpperStrokeProperty = DependencyProperty.Register("UpperStroke",
            typeof(Brush), typeof(BandDataSerie),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty LowerStrokeProperty = DependencyProperty.Register("LowerStroke",
            typeof(Brush), typeof(BandDataSerie),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Changing Fill calls InvalidateDataSeriesPresenter; the stroke and IsOptimizedGradient
        /// properties register no change callback.
        /// </summary>
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush),
            typeof(BandDataSerie), new FrameworkPropertyMetadata(null, InvalidateDataSeriesPresenter));

        public static readonly DependencyProperty IsOptimizedGradientProperty =
            DependencyProperty.Register("IsOptimizedGradient", typeof(bool),
                typeof(BandDataSerie), new FrameworkPropertyMetadata(false));
    }
}
