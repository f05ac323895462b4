/*
 * Draws a highlight over the selected x range of chosen graph series and fades the series around
 * it. Dependency property changes and timer ticks both end in UpdateHighlighting, which moves
 * series opacities and the adorner's own Opacity by 0.1 per call and invalidates the graph's
 * presenters. Render then draws, clipped to the presenter and at that opacity, a filled area
 * between the lowest and highest points of the selected series, plus a haloed, thicker copy of
 * each selected line. A static timer shared by all instances calls OnTick, and UpdateHighlighting
 * sets the callback context's flag whenever some opacity still changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Norlebex.PhonemeTest.Library.Presentation.Threading;
using Norlebex.Core.Collections;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    public class SelectionAdorner : Adorner, IWeakDispatcherTimerCallbackHandler
    {
        /// <summary>
        /// Tag value that makes a series count as selected in Render even when it is not listed in
        /// SelectedSeriesTags.
        /// </summary>
        public const string AlwaysSelectedSerie = "AlwaysSelectedSerie";

        /// <summary>
        /// One 20 ms timer for all adorners; with 0.1 steps, a series fading back from 0.5 to 1.0
        /// needs five ticks, about 100 ms.
        /// </summary>
        private static readonly WeakDispatcherTimer AnimationTimer = new WeakDispatcherTimer(TimeSpan.FromMilliseconds(20.0));

        /// <summary>
        /// XMin and XMax are compared against each point's XInternal; equal values mean there is no
        /// selection to draw.
        /// </summary>
        public static readonly DependencyProperty XMinProperty =
            DependencyProperty.Register("XMin", typeof (double), typeof (SelectionAdorner),
                                        new FrameworkPropertyMetadata(0.0, OnAnyAdornerPropertyChanged));

        public static readonly DependencyProperty XMaxProperty =
            DependencyProperty.Register("XMax", typeof (double), typeof (SelectionAdorner),
                                        new FrameworkPropertyMetadata(0.0, OnAnyAdornerPropertyChanged));

        /// <summary>
        /// Any enumerable works; Render copies it to a list and matches each series' Tag with
        /// Contains, so tags must compare equal to the series' own Tag objects.
        /// </summary>
        public static readonly DependencyProperty SelectedSeriesTagsProperty =
            DependencyProperty.Register("SelectedSeriesTags", typeof (IEnumerable), typeof (SelectionAdorner),
                                        new FrameworkPropertyMetadata(null, OnAnyAdornerPropertyChanged));

        public static readonly DependencyProperty SelectionColorProperty =
            DependencyProperty.Register("SelectionColor", typeof (Color), typeof (SelectionAdorner),
                                        new FrameworkPropertyMetadata(Color.FromArgb(50, 255, 0, 0),
                                                                      OnAnyAdornerPropertyChanged));

        /// <summary>
        /// This property has no change callback, so a new mode takes effect at the next
        /// UpdateHighlighting call.
        /// </summary>
        public static readonly DependencyProperty EmptySelectionModeProperty =
            DependencyProperty.Register("EmptySelectionMode", typeof (SelectionAdornerEmptySelectionMode),
                                        typeof (SelectionAdorner),
                                        new FrameworkPropertyMetadata(SelectionAdornerEmptySelectionMode.DoNothing));

        /// <summary>
        /// Handle from the shared timer; UpdateHighlighting rewrites its
        /// IsCallbackExecutionRequired flag on every call.
        /// </summary>
        private readonly WeakDispatcherTimerContext _animationCallbackContext;
        private GraphControl _graphControl;

        /// <summary>
        /// Drawn under each selected line before the series' own pen, so the line gets a white rim
        /// 5 units wide with rounded ends.
        /// </summary>
        private readonly Pen _outlinePen = new Pen(Brushes.White, 5)
                                               {
                                                   EndLineCap = PenLineCap.Round,
                                                   StartLineCap = PenLineCap.Round
                                               };

        public SelectionAdorner()
        {
            // Registers in the constructor, so every instance is known to the shared timer from
            // creation.
            _animationCallbackContext = AnimationTimer.RegisterCallback(this);
        }

        public double XMin
        {
            get { return (double) GetValue(XMinProperty); }
            set { SetValue(XMinProperty, value); }
        }

        public double XMax
        {
            get { return (double) GetValue(XMaxProperty); }
            set { SetValue(XMaxProperty, value); }
        }

        public IEnumerable SelectedSeriesTags
        {
            get { return (IEnumerable) GetValue(SelectedSeriesTagsProperty); }
            set { SetValue(SelectedSeriesTagsProperty, value); }
        }

        public Color SelectionColor
        {
            get { return (Color) GetValue(SelectionColorProperty); }
            set { SetValue(SelectionColorProperty, value); }
        }

        public SelectionAdornerEmptySelectionMode EmptySelectionMode
        {
            get { return (SelectionAdornerEmptySelectionMode) GetValue(EmptySelectionModeProperty); }
            set { SetValue(EmptySelectionModeProperty, value); }
        }

        protected GraphControl GraphControl
        {
            // Resolved from the logical parent and cached once found; while the parent is not a
            // GraphControl the lookup repeats and yields null.
            get { return _graphControl ?? (_graphControl = LogicalTreeHelper.GetParent(this) as GraphControl); }
        }

        protected bool IsSelectionActive
        {
            get
            {
                // DimCurves counts as active even with nothing selected, which keeps the other
                // series dimmed.
                if (EmptySelectionMode == SelectionAdornerEmptySelectionMode.DimCurves)
                {
                    return true;
                }

                if (SelectedSeriesTags == null)
                {
                    return false;
                }

                // An empty x range or an empty tag list counts as no selection unless DimCurves
                // mode forces it on.
                return XMin != XMax && SelectedSeriesTags.Cast<object>().Count() > 0;
            }
        }

        protected bool IsHighlightingActive
        {
            get
            {
                // Only visible series count, and a series under the mouse counts the same as one
                // marked highlighted.
                return
                    GraphControl.DataSeries.Any(
                        s => s.Visibility == Visibility.Visible && (s.IsHighlighted || s.IsMouseOver));
            }
        }

        internal override void OnHighlightedSeriesChanged()
        {
            // Highlight changes reuse the same stepping path as property changes and timer ticks.
            UpdateHighlighting();
        }

        internal override void Render(DrawingContext drawingContext, GraphControl graphControl,
                                      AdornerPresenter presenter)
        {
            // no selection at all? fast exit
            if (SelectedSeriesTags == null)
            {
                // Clearing the selection restores full opacity on every series, including any left
                // faded at 0.5, unless DimCurves mode keeps them dimmed while nothing is selected.
                if (!IsSelectionActive)
                {
                    graphControl.DataSeries.Foreach(ds => ds.Opacity = 1.0);
                }
                return;
            }

            // Copied once so the Contains inside the filter below does not enumerate the source
            // again for each series.
            List<object> selectedTags = SelectedSeriesTags.Cast<object>().ToList();
            // Deferred query: every Any, Count and foreach below runs the filter again over
            // DataSeries.
            IEnumerable<DataSerie> selectedSeries =
                graphControl.DataSeries.Where(
                    ds => selectedTags.Contains(ds.Tag) || (ds.Tag is string && (string) ds.Tag == AlwaysSelectedSerie));

            // nothing to draw
            if (!selectedSeries.Any() || XMin == XMax)
            {
                return;
            }

            // Clipping to the presenter keeps neighbour points outside the visible range from
            // painting past the plot area.
            drawingContext.PushClip(new RectangleGeometry(new Rect(0, 0, presenter.ActualWidth, presenter.ActualHeight)));
            // The adorner's animated Opacity applies to everything drawn until the two Pops at the
            // end.
            drawingContext.PushOpacity(Opacity);

            bool isBandApplicable = selectedSeries.Any(s => s is BandDataSerie);
            // An area needs a band, or at least two lines to span; for example one band, or two
            // lines, turns it on, while a single line gets only its thickened stroke.
            bool isAreaApplicable = isBandApplicable || selectedSeries.Count(s => s is LineDataSerie) > 1;

            // draw area
            if (isAreaApplicable)
            {
                IEnumerable<DataPoint> lower = Enumerable.Empty<DataPoint>();
                IEnumerable<DataPoint> upper = Enumerable.Empty<DataPoint>();

                foreach (var ds in selectedSeries)
                {
                    // Builds the lower edge point by point across all selected series, each band
                    // contributing its lower bound.
                    lower = Min(lower, GetPoints(ds, XMin, XMax, PointRangeType.Lower));
                }

                foreach (var ds in selectedSeries)
                {
                    // The upper edge is built the same way from upper bounds and the highest Y at
                    // each X.
                    upper = Max(upper, GetPoints(ds, XMin, XMax, PointRangeType.Upper));
                }

                // The upper edge followed by the lower edge in reverse traces one outline around
                // the area, ready to be closed back to its start.
                IEnumerable<DataPoint> points = upper.Union(lower.Reverse());

                Geometry geometry = GetGeometryFromPoints(graphControl, points, true);

                // First cannot throw here: without a band, isAreaApplicable already required at
                // least two lines.
                Brush fillBrush = GetFillBrush(selectedSeries.FirstOrDefault(s => s is BandDataSerie) ??
                                               selectedSeries.First(s => s is LineDataSerie));

                // A selected band lends its own fill. Lines have no fill of their own, so their
                // stroke brush is cloned before fading to 0.3 to leave the series' own brush unchanged.
                if (!isBandApplicable)
                {
                    fillBrush = fillBrush.Clone();
                    fillBrush.Opacity = 0.3;
                }

                // A zero-width pen leaves only the fill visible.
                drawingContext.DrawGeometry(fillBrush, new Pen(null, 0), geometry);
            }

            // draw lines
            foreach (var ls in selectedSeries.Where(s => s is LineDataSerie))
            {
                // Each line is redrawn from its own points, not from the envelope.
                IEnumerable<DataPoint> points = GetLineDataSeriesPoints((LineDataSerie) ls, XMin, XMax);

                Geometry geometry = GetGeometryFromPoints(graphControl, points, false);

                Brush strokeBrush = GetStrokeBrush(ls);

                drawingContext.DrawGeometry(null, _outlinePen, geometry);
                // One unit thicker than the series' stroke so the highlighted line stands out over
                // the original drawn beneath.
                drawingContext.DrawGeometry(null, new Pen(strokeBrush, ls.StrokeThickness + 1), geometry);
            }

            // Pops the opacity, then the clip, in reverse order of the pushes.
            drawingContext.Pop();
            drawingContext.Pop();
        }

        /// <summary>
        /// Converts data values to screen positions through graphControl and chains them into one
        /// figure; an empty sequence yields an empty geometry.
        /// </summary>
        private static Geometry GetGeometryFromPoints(GraphControl graphControl, IEnumerable<DataPoint> points,
                                                      bool isClosed)
        {
            var geometry = new StreamGeometry();

            using (StreamGeometryContext context = geometry.Open())
            {
                bool isFirstPoint = true;

                foreach (var p in points)
                {
                    Point point = graphControl.GetPositionByValue(p);

                    if (isFirstPoint)
                    {
                        isFirstPoint = false;
                        // The figure starts at the first point, is filled, and when isClosed is
                        // true a final segment joins the last point back to it.
                        context.BeginFigure(point, true, isClosed);
                    }
                    else
                    {
                        context.LineTo(point, true, true);
                    }
                }
            }

            return geometry;
        }

        private void UpdateHighlighting()
        {
            // Cleared first and set only when some opacity still changed, so it stays false once
            // every value has settled.
            _animationCallbackContext.IsCallbackExecutionRequired = false;

            IEnumerable<DataSerie> highlightableSeries = GraphControl.DataSeries.Where(s => s.IsHighlightable);

            // With no highlightable series the flag stays false and nothing is invalidated.
            if (highlightableSeries.Count() == 0)
            {
                return;
            }

            // A selection with no hover or highlight: the other series drop to 0.5 at once while
            // the adorner fades in step by step.
            if (IsSelectionActive && !IsHighlightingActive)
            {
                foreach (var serie in highlightableSeries)
                {
                    // Exact comparison works because this branch assigns exactly 0.5; the
                    // assignment also sets the flag, so the next tick runs again.
                    if (serie.Opacity != 0.5)
                    {
                        serie.Opacity = 0.5;
                        _animationCallbackContext.IsCallbackExecutionRequired = true;
                    }
                }

                if (Opacity < 1.0)
                {
                    // Starting from 0.5, for example, the adorner takes five ticks to reach 1.0.
                    Opacity += 0.1;
                    _animationCallbackContext.IsCallbackExecutionRequired = true;
                }
            }
            else
            {
                // Hovering or marking a series takes priority, and an inactive selection dims
                // nothing: the others fade back in by 0.1 per tick while a highlight dims the
                // band toward 0.5.
                foreach (var serie in highlightableSeries)
                {
                    if (serie.Opacity < 1.0)
                    {
                        serie.Opacity += 0.1;
                        _animationCallbackContext.IsCallbackExecutionRequired = true;
                    }
                }

                if (IsHighlightingActive && Opacity > 0.5)
                {
                    Opacity -= 0.1;
                    _animationCallbackContext.IsCallbackExecutionRequired = true;
                }
            }

            // Both presenters are redrawn, since the adorner's Opacity and the series' opacities
            // changed.
            GraphControl.InvalidateAdornerPresenters();
            GraphControl.InvalidateDataSeriesPresenters();
        }

        /// <summary>
        /// Shared change callback for the properties that register it; it routes the change into
        /// UpdateHighlighting.
        /// </summary>
        private static void OnAnyAdornerPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var adorner = sender as SelectionAdorner;
            var graphControl = LogicalTreeHelper.GetParent(adorner) as GraphControl;

            if (adorner == null || graphControl == null)
            {
                return;
            }

            adorner.UpdateHighlighting();
        }

        /// <summary>
        /// Merges by X, keeping the lowest Y; for example a = (1,2),(2,5) and b = (1,3),(2,4) give
        /// (1,2),(2,4).
        /// </summary>
        private static IEnumerable<DataPoint> Min(IEnumerable<DataPoint> a, IEnumerable<DataPoint> b)
        {
            var values = new Dictionary<double, DataPoint>();

            foreach (var p in a.Union(b))
            {
                if (values.ContainsKey(p.X))
                {
                    if (p.Y < values[p.X].Y)
                    {
                        values[p.X] = p;
                    }
                }
                else
                {
                    values.Add(p.X, p);
                }
            }

            return values.Values;
        }

        /// <summary>
        /// Mirror of Min keeping the highest Y per X; the same inputs give (1,3),(2,5).
        /// </summary>
        private static IEnumerable<DataPoint> Max(IEnumerable<DataPoint> a, IEnumerable<DataPoint> b)
        {
            var values = new Dictionary<double, DataPoint>();

            foreach (var p in a.Union(b))
            {
                if (values.ContainsKey(p.X))
                {
                    if (p.Y > values[p.X].Y)
                    {
                        values[p.X] = p;
                    }
                }
                else
                {
                    values.Add(p.X, p);
                }
            }

            return values.Values;
        }

        /// <summary>
        /// Lines stroke with Foreground and bands with UpperStroke; other series types give null.
        /// </summary>
        private static Brush GetStrokeBrush(DataSerie dataSerie)
        {
            var lineDataSerie = dataSerie as LineDataSerie;

            if (lineDataSerie != null)
            {
                return lineDataSerie.Foreground;
            }

            var bandDataSerie = dataSerie as BandDataSerie;

            if (bandDataSerie != null)
            {
                return bandDataSerie.UpperStroke;
            }

            return null;
        }

        /// <summary>
        /// Lines have no fill, so Foreground is returned; Render clones and fades it in that case.
        /// </summary>
        private static Brush GetFillBrush(DataSerie dataSerie)
        {
            var lineDataSerie = dataSerie as LineDataSerie;

            if (lineDataSerie != null)
            {
                return lineDataSerie.Foreground;
            }

            var bandDataSerie = dataSerie as BandDataSerie;

            if (bandDataSerie != null)
            {
                return bandDataSerie.Fill;
            }

            return null;
        }

        /// <summary>
        /// Lines return the same points for both range types; other series types contribute nothing
        /// to the envelope.
        /// </summary>
        private static IEnumerable<DataPoint> GetPoints(DataSerie dataSerie, double fromX, double toX,
                                                        PointRangeType pointRangeType)
        {
            var lineDataSerie = dataSerie as LineDataSerie;

            if (lineDataSerie != null)
            {
                return GetLineDataSeriesPoints(lineDataSerie, fromX, toX);
            }

            var bandDataSerie = dataSerie as BandDataSerie;

            if (bandDataSerie != null)
            {
                return GetBandDataSeriesPoints(bandDataSerie, fromX, toX, pointRangeType);
            }

            return new List<DataPoint>();
        }

        private static IEnumerable<DataPoint> GetLineDataSeriesPoints(LineDataSerie lineDataSerie, double fromX,
                                                                      double toX)
        {
            // empty line serie doesn't have points yet
            if (lineDataSerie.DataPoints == null)
            {
                return Enumerable.Empty<DataPoint>();
            }

            return ExtendSelectionToMinimumTwoPoints(lineDataSerie.DataPoints, fromX, toX);
        }

        private static IEnumerable<DataPoint> GetBandDataSeriesPoints(BandDataSerie bandDataSerie, double fromX,
                                                                      double toX, PointRangeType pointRangeType)
        {
            // The range type picks which edge of the band feeds the lower or upper envelope.
            ObservableCollection<DataPoint> points = pointRangeType == PointRangeType.Lower
                                                         ? bandDataSerie.LowerBoundPoints
                                                         : bandDataSerie.UpperBoundPoints;

            // empty band serie doesn't have points yet
            if (points == null)
            {
                return Enumerable.Empty<DataPoint>();
            }

            return ExtendSelectionToMinimumTwoPoints(points, fromX, toX);
        }

        /// <summary>
        /// For points at X 0, 10 and 20 with a range of 12 to 18, none lie inside; 10 is prepended
        /// and, as one point is too few, 20 is appended, giving a drawable segment.
        /// </summary>
        private static IEnumerable<DataPoint> ExtendSelectionToMinimumTwoPoints(IEnumerable<DataPoint> allPoints,
                                                                                double fromX, double toX)
        {

            IEnumerable<DataPoint> points = allPoints.Where(dp => dp.XInternal >= fromX && dp.XInternal <= toX);

            var nearestBeforeSelection =
                allPoints.Where(dp => dp.XInternal < fromX).OrderByDescending(dp => dp.XInternal).FirstOrDefault();

            // A neighbour whose Y is double.MaxValue is not prepended.
            if (nearestBeforeSelection != null && nearestBeforeSelection.Y != double.MaxValue)
            {
                points = new[] {nearestBeforeSelection}.Concat(points);
            }

            // The point after the range is added only when fewer than two points would remain, so
            // a wide selection keeps its right edge at the last point inside.
            if (points.Count() < 2)
            {
                var nearestAfterSelection =
                    allPoints.Where(dp => dp.XInternal > toX).OrderBy(dp => dp.XInternal).FirstOrDefault();

                if (nearestAfterSelection != null)
                {
                    points = points.Concat(new[] {nearestAfterSelection});
                }
            }

            return points;
        }

        /// <summary>
        /// Timer callback: each tick moves the fade one more step.
        /// </summary>
        public void OnTick()
        {
            UpdateHighlighting();
        }

        #region Nested classes

        private enum PointRangeType
        {
            Lower,
            Upper
        }

        #endregion
    }
}
