/*
 * Base for graph data series: subclasses supply the data, hit testing and drawing, while this
 * class holds the shared look and state as dependency properties whose callbacks reach the parent
 * GraphControl. Look changes rebuild the legend image and invalidate the graph's presenters, and
 * legend changes invalidate its legend. Highlighting changes notify the graph of the highlighted
 * series. Data changes go through NotifyDataChanged, which BeginEdit and EndEdit can batch into
 * one Changed event. Symbols for points are resolved from the point's own symbol, SymbolMappings
 * and the series Symbol.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    /// <summary>
    /// Base of every data series. A series is a logical child of its GraphControl, which draws it
    /// through the DataSeriesPresenter of its Layer; it is not rendered as an element of its own.
    /// </summary>
    public abstract class DataSerie : FrameworkElement
    {
        /// <summary>
        /// Registered as attached, so it can also be set on objects that are not series; its
        /// callback therefore checks the sender type.
        /// </summary>
        public static readonly DependencyProperty SymbolProperty = DependencyProperty.RegisterAttached("Symbol", typeof(Symbol), typeof(DataSerie), new FrameworkPropertyMetadata(null, InvalidateDataSeriesPresenter));
        /// <summary>
        /// Its callback invalidates the presenters first, then raises Selected or Unselected for
        /// the new value.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(DataSerie), new FrameworkPropertyMetadata(false, OnIsSelectedChanged));
        /// <summary>
        /// No change callback: changing this or IsEditable does not invalidate or notify anything
        /// by itself.
        /// </summary>
        public static readonly DependencyProperty IsHighlightableProperty = DependencyProperty.Register("IsHighlightable", typeof(bool), typeof(DataSerie), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty IsHighlightedProperty = DependencyProperty.Register("IsHighlighted", typeof(bool), typeof(DataSerie), new FrameworkPropertyMetadata(false, OnHighlightingChanged));
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(DataSerie), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// These two only invalidate the legend, not the presenters.
        /// </summary>
        public static readonly DependencyProperty IsShowInLegendProperty = DependencyProperty.Register("IsShowInLegend", typeof(bool), typeof(DataSerie), new FrameworkPropertyMetadata(true, OnLegendPropertyChanged));
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(DataSerie), new FrameworkPropertyMetadata(null, OnLegendPropertyChanged));
        /// <summary>
        /// Each change of these look settings rebuilds the legend image and invalidates the graph's
        /// presenters.
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register("Foreground", typeof(Brush), typeof(DataSerie), new FrameworkPropertyMetadata(Brushes.Black, InvalidateDataSeriesPresenter));
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(DataSerie), new FrameworkPropertyMetadata(1.0, InvalidateDataSeriesPresenter));
        public static readonly DependencyProperty LayerProperty = DependencyProperty.Register("Layer", typeof(DataSeriesLayer), typeof(DataSerie), new FrameworkPropertyMetadata(DataSeriesLayer.DataSeries, InvalidateDataSeriesPresenter));
        public static readonly DependencyProperty ZIndexProperty = DependencyProperty.Register("ZIndex", typeof(int), typeof(DataSerie), new FrameworkPropertyMetadata(0, InvalidateDataSeriesPresenter));

        /// <summary>
        /// Keyed by DataPoint.Type; a plain dictionary, so editing it triggers no redraw.
        /// </summary>
        private readonly Dictionary<object, Symbol> _symbolMappings = new Dictionary<object, Symbol>();
        private bool _isMouseOver;
        /// <summary>
        /// Number of open BeginEdit calls; _isChangedDuringEdit records whether NotifyDataChanged
        /// ran while this was above 0.
        /// </summary>
        private int _editDepth;
        private bool _isChangedDuringEdit;

        protected DataSerie()
        {
            // Starts fully opaque, so an untouched series draws at its plain Opacity.
            OpacityResolved = 1.0;
            // The image comes from GetCurveSymbol, which returns null here unless a subclass
            // overrides it.
            CurveSymbol = new SymbolImageProvider(GetCurveSymbol);
        }

        public event EventHandler Selected;
        public event EventHandler Unselected;

        /// <summary>
        /// Raised when the data changed; changes made between BeginEdit and EndEdit are raised
        /// once, by the last EndEdit.
        /// </summary>
        public event EventHandler Changed;

        public abstract bool HasData { get; }

        public Symbol Symbol { get { return (Symbol)GetValue(SymbolProperty); } set { SetValue(SymbolProperty, value); } }
        public bool IsSelected { get { return (bool)GetValue(IsSelectedProperty); } set { SetValue(IsSelectedProperty, value); } }
        public bool IsHighlightable { get { return (bool)GetValue(IsHighlightableProperty); } set { SetValue(IsHighlightableProperty, value); } }
        public bool IsHighlighted { get { return (bool)GetValue(IsHighlightedProperty); } set { SetValue(IsHighlightedProperty, value); } }
        public bool IsEditable { get { return (bool)GetValue(IsEditableProperty); } set { SetValue(IsEditableProperty, value); } }
        public bool IsShowInLegend { get { return (bool)GetValue(IsShowInLegendProperty); } set { SetValue(IsShowInLegendProperty, value); } }
        public string Caption { get { return (string)GetValue(CaptionProperty); } set { SetValue(CaptionProperty, value); } }
        public Brush Foreground { get { return (Brush)GetValue(ForegroundProperty); } set { SetValue(ForegroundProperty, value); } }
        public double StrokeThickness { get { return (double)GetValue(StrokeThicknessProperty); } set { SetValue(StrokeThicknessProperty, value); } }
        public DataSeriesLayer Layer { get { return (DataSeriesLayer)GetValue(LayerProperty); } set { SetValue(LayerProperty, value); } }
        public int ZIndex { get { return (int)GetValue(ZIndexProperty); } set { SetValue(ZIndexProperty, value); } }

        /// <summary>
        /// Set by the graph while the mouse is over the drawn series (the element itself is not
        /// rendered, so the inherited IsMouseOver never changes).
        /// </summary>
        public new bool IsMouseOver
        {
            get { return _isMouseOver; }
            set
            {
                // Only an actual change notifies the graph, so setting the same value again does
                // nothing.
                if (_isMouseOver != value)
                {
                    _isMouseOver = value;
                    NotifyHighlightedSerieChanged();
                }
            }
        }

        /// <summary>
        /// The opacity the presenters animate for highlighting, on top of Opacity.
        /// </summary>
        public double OpacityResolved { get; set; }

        /// <summary>
        /// A plain property with no callback; changing it does not redraw anything by itself.
        /// </summary>
        public bool IsSnapToGrid { get; set; }

        /// <summary>
        /// Symbols by DataPoint.Type, for points without a symbol of their own.
        /// </summary>
        public Dictionary<object, Symbol> SymbolMappings
        {
            get { return _symbolMappings; }
        }

        /// <summary>
        /// The legend image of the series, rebuilt after any change of its look.
        /// </summary>
        public SymbolImageProvider CurveSymbol { get; private set; }

        public abstract DataPoint FindDataPoint(Point center, Rect captureArea, Point mousePosition);

        public abstract bool Contains(Point position);

        public abstract void OnRender(DrawingContext drawingContext, GraphControl graphControl, Rect clientArea, bool sizeChanged);

        public virtual void OnRenderBackground(DrawingContext drawingContext, GraphControl graphControl, Rect clientArea)
        {
        }

        public virtual void HighlightDataPoint(DataPoint dataPoint)
        {
        }

        public virtual string GetTooltipExtension(Point position)
        {
            return null;
        }

        public void BeginEdit()
        {
            // Calls nest; while any edit is open, NotifyDataChanged only records the change.
            _editDepth++;
        }

        public void EndEdit()
        {
            // An extra EndEdit at depth 0 is ignored. Example: BeginEdit, BeginEdit, a change,
            // then EndEdit leaves depth 1 and raises nothing; the second EndEdit reaches 0 and
            // raises Changed once. Without a change inside, the outermost EndEdit raises nothing.
            if (_editDepth > 0 && --_editDepth == 0 && _isChangedDuringEdit)
            {
                // Reset before raising, so the next batch starts clean even if a handler opens a
                // new edit.
                _isChangedDuringEdit = false;
                Changed.Notify(this);
            }
        }

        internal virtual DrawingImage GetCurveSymbol()
        {
            return null;
        }

        protected static void InvalidateDataSeriesPresenter(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // The attached Symbol property can be changed on any object, so senders that are not
            // series are ignored here.
            var dataSerie = sender as DataSerie;
            if (dataSerie == null)
            {
                return;
            }

            // The legend image is invalidated even when the series has no graph yet; the
            // presenters only when it has one.
            dataSerie.CurveSymbol.InvalidateImage();
            var graphControl = dataSerie.GraphControl;
            if (graphControl != null)
            {
                graphControl.InvalidateDataSeriesPresenters();
            }
        }

        protected void InvalidateLegendDataSeries()
        {
            var graphControl = GraphControl;
            if (graphControl != null)
            {
                graphControl.InvalidateLegendDataSeries();
            }
        }

        protected void NotifyDataChanged()
        {
            // Inside an edit the change is only recorded; the outermost EndEdit raises it.
            if (_editDepth > 0)
            {
                _isChangedDuringEdit = true;
                return;
            }

            Changed.Notify(this);
        }

        /// <summary>
        /// Parses points written as in a WPF point list, e.g. "125,20 250,35".
        /// </summary>
        protected static ObservableCollection<DataPoint> ParsePoints(string data)
        {
            var dataPoints = new ObservableCollection<DataPoint>();
            // Each parsed X,Y pair becomes one DataPoint, in string order, in a new collection the
            // caller owns.
            foreach (var point in PointCollection.Parse(data))
            {
                dataPoints.Add(new DataPoint(point.X, point.Y));
            }

            return dataPoints;
        }

        /// <summary>
        /// The pixel area between the axes' minimum and maximum, within the client area.
        /// </summary>
        protected Rect GetDataClipArea(Rect clientArea)
        {
            var graphControl = GraphControl;
            if (graphControl == null)
            {
                // Without a graph there are no axes to clip to, so the whole client area is used.
                return clientArea;
            }

            var xAxis = graphControl.XAxis;
            var yAxis = graphControl.YAxis;
            // A Rect built from two corners takes the smallest box around both, so inverted axes
            // or a y axis growing downward still give a positive size. Example: x maps 0 to 40 and
            // 100 to 440, and y maps 0 to 300 and 100 to 20, giving a rect at 40,20 sized 400 by
            // 280.
            var dataArea = new Rect(new Point(xAxis.GetPositionByValue(xAxis.Min), yAxis.GetPositionByValue(yAxis.Min)),
                                    new Point(xAxis.GetPositionByValue(xAxis.Max), yAxis.GetPositionByValue(yAxis.Max)));
            // If the data area misses the client area entirely, Intersect leaves Rect.Empty.
            dataArea.Intersect(clientArea);
            return dataArea;
        }

        /// <summary>
        /// The point's own symbol, else the one mapped to its type, else the series symbol.
        /// </summary>
        protected Symbol ResolveSymbol(DataPoint dataPoint)
        {
            Symbol symbol;
            if (dataPoint.Symbol != null)
            {
                return dataPoint.Symbol;
            }

            // A null Type skips the lookup, since Dictionary rejects null keys; the fallback
            // series Symbol may itself be null.
            return dataPoint.Type != null && _symbolMappings.TryGetValue(dataPoint.Type, out symbol) ? symbol : Symbol;
        }

        private GraphControl GraphControl
        {
            // Same lookup as on Axis: null unless the logical parent is a GraphControl.
            get { return LogicalTreeHelper.GetParent(this) as GraphControl; }
        }

        private void NotifyHighlightedSerieChanged()
        {
            var graphControl = GraphControl;
            if (graphControl != null)
            {
                // Changes of both IsMouseOver and IsHighlighted end up here; a series without a
                // graph notifies nobody.
                graphControl.NotifyHighlightedSerieChanged();
            }
        }

        private static void OnIsSelectedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // A plain cast is used because IsSelected is registered only for DataSerie.
            var dataSerie = (DataSerie)sender;
            InvalidateDataSeriesPresenter(sender, e);
            if ((bool)e.NewValue)
            {
                dataSerie.Selected.Notify(dataSerie);
            }
            else
            {
                dataSerie.Unselected.Notify(dataSerie);
            }
        }

        private static void OnHighlightingChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((DataSerie)sender).NotifyHighlightedSerieChanged();
        }

        private static void OnLegendPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((DataSerie)sender).InvalidateLegendDataSeries();
        }
    }
}
