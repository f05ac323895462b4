using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using Norlebex.Core.Presentation;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    /// <summary>
    /// The LineDataSerie is a <see cref="DataSerie"/> which is rendered as a line.
    /// The Background of the ChartDataSeries specifies how the line is stroked.
    /// </summary>
    /// <example>
    /// The following example illustrates how to add a <see cref="LineDataSerie"/> to a ChartControl.
    /// <code>
    ///             <d:Graph:LineDataSerie Caption="German" DataType="{x:Type coll:String}" WaitForData="True">
    ///                 <Path DataContext="{Binding}" Data="{Binding GermanGraph}" />
    ///                 <d:Graph:LineDataSerie.Style>
    ///                     <Style TargetType="{x:Type d:Graph:LineDataSerie}">
    ///                         <Setter Property="Foreground" Value="Green" />
    ///                         <Setter Property="StrokeThickness" Value="3" />
    ///                         <Style.Triggers>
    ///                             <Trigger Property="IsMouseOverPlot" Value="True">
    ///                                 <Setter Property="StrokeThickness" Value="5" />
    ///                             </Trigger>
    ///                         </Style.Triggers>
    ///                     </Style>
    ///                 </d:Graph:LineDataSerie.Style>
    ///             </d:Graph:LineDataSerie>
    /// 
    ///             <d:Graph:LineDataSerie Caption="English" DataType="{x:Type coll:String}" Data="C 1200,4000 C 3000,20100 C 4550,10950 C 4550,11250 C 4500,6890" WaitForData="True">
    ///                 <d:Graph:LineDataSerie.Style>
    ///                     <Style TargetType="{x:Type d:Graph:LineDataSerie}">
    ///                         <Setter Property="Foreground" Value="CornflowerBlue" />
    ///                         <Setter Property="StrokeThickness" Value="3" />
    ///                         <Style.Triggers>
    ///                             <Trigger Property="IsMouseOverPlot" Value="True">
    ///                                 <Setter Property="StrokeThickness" Value="5" />
    ///                             </Trigger>
    ///                         </Style.Triggers>
    ///                     </Style>
    ///                 </d:Graph:LineDataSerie.Style>
    ///             </d:Graph:LineDataSerie>
    /// </code>
    /// This xaml results in the following chart display.
    /// <image url="..\images\ChartLineRendererOverview.png"/>
    /// </example>
    /// <remarks>
    /// This LineDataSerie derives from <see cref="FrameworkElement"/> (so it is in the VisualTree of the <see cref="GraphControl"/>) instead
    /// of DrawingVisual because it must be part of the VisualTree and the Dependency Property system.
    /// </remarks>
    [ContentProperty("DataPoints")]
    public class LineDataSerie : DataSerie, IEditableDataSerie
    {
        /// <summary>
        /// Gets or sets an ObservableCollection of <see cref="DataPoint"/> that specifies the data of this series.
        /// </summary>
        public static readonly DependencyProperty DataPointsProperty =
            DependencyProperty.Register("DataPoints", typeof(ObservableCollection<DataPoint>), typeof(LineDataSerie),
                                        new FrameworkPropertyMetadata(null, DataPointsPropertyChanged));

        /// <summary>
        /// Gets and sets the brush which is used to fill the upper area.
        /// </summary>
        /// <remarks>
        /// If this brush is non-null the the area under (or above if the YAxis inverted) the curve is filled using the brush.
        /// If an solid color brush is used the color of the brush should not be completely opaqe, i.e. the alpha channel of the color
        /// should be set.
        /// </remarks>
        public static readonly DependencyProperty UpperAreaBrushProperty =
            DependencyProperty.Register("UpperAreaBrush", typeof(Brush), typeof(LineDataSerie),
                                        new FrameworkPropertyMetadata(null, InvalidateDataSeriesPresenter));

        /// <summary>
        /// Gets and sets the brush which is used to fill the lower area.
        /// </summary>
        /// <remarks>
        /// If this brush is non-null the the area under (or above if the YAxis inverted) the curve is filled using the brush.
        /// If an solid color brush is used the color of the brush should not be completely opaqe, i.e. the alpha channel of the color
        /// should be set.
        /// </remarks>
        public static readonly DependencyProperty LowerAreaBrushProperty =
            DependencyProperty.Register("LowerAreaBrush", typeof(Brush), typeof(LineDataSerie),
                                        new FrameworkPropertyMetadata(null, InvalidateDataSeriesPresenter));

        /// <summary>
        /// Gets and sets the <see cref="DashStyle"/> of the line.
        /// </summary>
        /// <remarks>The default is <see cref="DashStyles.Solid">Solid</see>.</remarks>
        public static readonly DependencyProperty DashStyleProperty = DependencyProperty.Register(
            "DashStyle", typeof(DashStyle), typeof(LineDataSerie),
            new FrameworkPropertyMetadata(DashStyles.Solid, InvalidateDataSeriesPresenter));

        /// <summary>
        /// Gets and sets if the line is rendered as a bezier curve.
        /// </summary>
        /// <remarks>The default value is <see langword="false"/>.</remarks>
        public static readonly DependencyProperty IsBezierProperty = DependencyProperty.Register(
            "IsBezier", typeof(bool), typeof(LineDataSerie),
            new FrameworkPropertyMetadata(false, InvalidateDataSeriesPresenter));

        /// <summary>
        /// Gets or sets if the data is outlined.
        /// </summary>
        public static readonly DependencyProperty IsOutlinedProperty = DependencyProperty.Register(
            "IsOutlined", typeof (bool), typeof (LineDataSerie), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Gets and sets if the line renders on device pixels 
        /// </summary>
        /// <remarks>The default value is <see langword="false"/>.</remarks>
        public static readonly DependencyProperty SnapsToDevicePixelsProperty = DependencyProperty.Register(
            "SnapsToDevicePixels", typeof(bool), typeof(LineDataSerie), new FrameworkPropertyMetadata(false, 
                OnSnapsToDevicePixelsChanged));

        private readonly IList<StreamGeometry> _hitTestGeometries = new List<StreamGeometry>();
        private readonly Pen _outlinePen = new Pen(Brushes.White, 5) { EndLineCap = PenLineCap.Round, StartLineCap = PenLineCap.Round };
        private readonly IList<Geometry> _lineGeometries = new List<Geometry>();
        private readonly IList<Geometry> _lowerAreaGeometries = new List<Geometry>();
        private readonly IList<Geometry> _upperAreaGeometries = new List<Geometry>();
        private readonly IList<IList<DataPoint>> _lineSegments = new List<IList<DataPoint>>();
        private bool _hasChanges;
        private List<DataPoint> _dataPointsSorted;

        /// <summary>
        /// Initializes a new LineDataSerie instance.
        /// </summary>
        public LineDataSerie()
        {
        }

        /// <summary>
        /// Initializes a new LineDataSerie instance.
        /// </summary>
        public LineDataSerie(string caption) : 
            this()
        {
            this.Caption = caption;
        }

        /// <summary>
        /// Initializes a new LineDataSerie instance.
        /// </summary>
        public LineDataSerie(string caption, Brush foreground) :
            this(caption)
        {
            this.Foreground = foreground;
        }

        /// <summary>
        /// Initializes a new LineDataSerie instance.
        /// </summary>
        public LineDataSerie(string caption, Brush foreground, double strokeThickness) :
            this(caption, foreground)
        {
            this.StrokeThickness = strokeThickness;
        }

        /// <summary>
        /// Initializes a new LineDataSerie instance.
        /// </summary>
        public LineDataSerie(string caption, Brush foreground, double strokeThickness, string data) :
            this(caption, foreground)
        {
            this.StrokeThickness = strokeThickness;
            // The thickness is set directly here instead of chaining through the three-argument
            // constructor, and then the parsed data replaces any points.
            this.DataPoints = ParsePoints(data);
        }

        /// <summary>
        /// Initializes a new LineDataSerie instance.
        /// </summary>
        public LineDataSerie(string caption, Brush foreground, double strokeThickness, Symbol symbol) :
            this(caption, foreground, strokeThickness)
        {
            this.Symbol = symbol;
        }

        /// <summary>
        /// Initializes a new LineDataSerie instance.
        /// </summary>
        public LineDataSerie(string caption, Brush foreground, double strokeThickness, Symbol symbol, bool isSelected) :
            this(caption, foreground, strokeThickness)
        {
            this.Symbol = symbol;
            this.IsSelected = isSelected;
        }

        /// <summary>
        /// Gets and sets if the line renders on device pixels 
        /// </summary>
        /// <remarks>The default value is <see langword="false"/>.</remarks>
        public bool SnapsToDevicePixels
        {
            get { return (bool)this.GetValue(SnapsToDevicePixelsProperty); }
            set { this.SetValue(SnapsToDevicePixelsProperty, value); }
        }

        /// <summary>
        /// Specifies the data points of this series.
        /// </summary>
        [Description("Specifies the data points of this series")]
        public ObservableCollection<DataPoint> DataPoints
        {
            get { return (ObservableCollection<DataPoint>)GetValue(DataPointsProperty); }
            set { SetValue(DataPointsProperty, value); }
        }

        /// <summary>
        /// Gets and sets the lower area brush.
        /// </summary>
        [Description("Gets and sets the lower area brush")]
        [Category("Brushes")]
        public Brush LowerAreaBrush
        {
            get { return (Brush)GetValue(LowerAreaBrushProperty); }
            set { SetValue(LowerAreaBrushProperty, value); }
        }

        /// <summary>
        /// Gets and sets the upper area brush.
        /// </summary>
        [Description("Gets and sets the upper area brush")]
        [Category("Brushes")]
        public Brush UpperAreaBrush
        {
            get { return (Brush)GetValue(UpperAreaBrushProperty); }
            set { SetValue(UpperAreaBrushProperty, value); }
        }

        /// <summary>
        /// Gets and sets the <see cref="DashStyle"/> of the line. The default is <see cref="DashStyles.Solid">Solid</see>.
        /// </summary>
        [Description("Gets and sets the dash style of the line")]
        [Category("Brushes")]
        public DashStyle DashStyle
        {
            get { return (DashStyle)GetValue(DashStyleProperty); }
            set { SetValue(DashStyleProperty, value); }
        }

        /// <summary>
        /// Gets and sets if the line is rendered as a bezier curve.
        /// The default is <see langword="false"/>.
        /// </summary>
        [Description("Gets and sets if the line is rendered as a bezier curve")]
        public bool IsBezier
        {
            get { return (bool)GetValue(IsBezierProperty); }
            set { SetValue(IsBezierProperty, value); }
        }

        /// <summary>
        /// Gets or sets if the data is outlined. 
        /// </summary>
        [Description("Gets or sets if the data is outlined.")]
        public bool IsOutlined
        {
            get { return (bool) GetValue(IsOutlinedProperty); }
            set { SetValue(IsOutlinedProperty, value); }
        }

        /// <summary>
        /// Returns the pen withd which <see cref="LineDataSerie"/> are drawnt
        /// </summary>
        protected virtual Pen Pen
        {
            get
            {
                double thickness = StrokeThickness;
                if (IsSelected)
                {
                    // A selected series is drawn at double thickness. This property creates a new
                    // frozen pen on every read, and it is read several times per render.
                    thickness *= 2;
                }
                Pen pen = new Pen(Foreground, thickness) { DashStyle = DashStyle ?? DashStyles.Solid };
                pen.Freeze();
                return pen;
            }
        }

        /// <summary>
        /// Gets whether this data serie contains any data points.
        /// </summary>
        public override bool HasData
        {
            get { return DataPoints != null && DataPoints.Count > 0; }
        }

        /// <summary>
        /// Clears this data serie.
        /// </summary>
        public void Clear()
        {
            this.EnsureDataPointCollectionInitialized();
            this.DataPoints.Clear();
            NotifyDataChanged();
        }

        /// <summary>
        /// Removes the specified data point from this data serie.
        /// </summary>
        public void Remove(DataPoint dataPoint)
        {
            this.EnsureDataPointCollectionInitialized();
            this.DataPoints.Remove(dataPoint);
        }

        /// <summary>
        /// Adds the specified data point to this data serie.
        /// </summary>
        public void Add(DataPoint dataPoint)
        {
            this.EnsureDataPointCollectionInitialized();
            this.DataPoints.Add(dataPoint);
        }

        /// <summary>
        /// Searches the supplied data for the given point.
        /// </summary>
        /// <param name="center">The point to which the closest data point is searched.</param>
        /// <param name="captureArea">The <see cref="Rect"/>, in terms of the data values, used to search.</param>
        /// <param name="mousePosition">The position of the mouse cursor when the capture is performed.</param>
        /// <returns>
        /// The data point contained in <paramref name="captureArea"/> which is closest to <paramref name="center"/>,
        /// or <see langword="null"/>.
        /// </returns>
        /// <remarks>
        /// If no data was found <see langword="null"/> is returned.
        /// </remarks>
        public override DataPoint FindDataPoint(Point center, Rect captureArea, Point mousePosition)
        {
            if (this.DataPoints == null)
            {
                return null;
            }

            IOrderedEnumerable<DataPoint> points =
                this.DataPoints.Where(p => captureArea.Contains(p)).OrderBy(p => p.GetDistance(center));
            // Points are filtered by the capture rectangle in data values first, and then the
            // nearest one to center is returned; ties keep their collection order.
            if (points.Count() > 0)
            {
                return points.First();
            }
            return null;
        }

        /// <summary>
        /// Sets the specified marker on the given element.
        /// </summary>
        public static void SetSymbol(UIElement element, Symbol value)
        {
            element.SetValue(SymbolProperty, value);
        }

        /// <summary>
        /// Gets the specified marker.
        /// </summary>
        public static Symbol GetOrientation(UIElement element)
        {
            return (Symbol)element.GetValue(SymbolProperty);
        }

        /// <summary>
        /// This method will be called if the value of the <see cref="DataPoints"/>
        /// property has changed.
        /// </summary>
        /// <param name="sender">The object which caused the property change.</param>
        /// <param name="e">Information about the event.</param>
        protected static void DataPointsPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LineDataSerie series = sender as LineDataSerie;
            if (series == null)
            {
                return;
            }

            // The handler is detached from the old collection and from each of its points, so a
            // replaced collection no longer triggers re-renders of this series.
            if (e.OldValue != null)
            {
                ((INotifyCollectionChanged)e.OldValue).CollectionChanged -=
                    series.DataPointsCollectionChanged;
                series.UnRegisterDataPoints((IList)e.OldValue);
            }

            if (e.NewValue != null)
            {
                ((INotifyCollectionChanged)e.NewValue).CollectionChanged +=
                    series.DataPointsCollectionChanged;
                // A synthetic Reset has null OldItems and NewItems, so the collection handler
                // returns early here; the points are registered on the next line instead.
                series.DataPointsCollectionChanged(series, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                series.RegisterDataPoints((IList)e.NewValue);
            }

            series.OnDataChanged();
            series._hasChanges = true;
            series.ClearSortedPointsCache();
            series.InvalidateLegendDataSeries();
        }

        /// <summary>
        /// This method will be called if the content of the <see cref="DataPoints"/>
        /// collection has changed.
        /// </summary>
        /// <param name="sender">The object which caused the property change.</param>
        /// <param name="e">Information about the event.</param>
        protected void DataPointsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removed points are unsubscribed and added points subscribed, so property changes of
            // individual points trigger a redraw. A Reset raised by ObservableCollection.Clear carries
            // no items and only requests the redraw; cleared points detach themselves on their next
            // change.
            UnRegisterDataPoints(e.OldItems);
            RegisterDataPoints(e.NewItems);

            NotifyDataChanged();
            this._hasChanges = true;
            OnDataChanged();
            this.ClearSortedPointsCache();
            this.InvalidateLegendDataSeries();
        }

        private static void OnSnapsToDevicePixelsChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LineDataSerie series = sender as LineDataSerie;
            if (series != null)
            {
                series.OnDataChanged();
            }
        }

        /// <summary>
        /// Should be called if the value of a individual DataPoints property has changed.
        /// </summary>
        /// <param name="sender">The object which caused the property changed.</param>
        /// <param name="e">Information about the event.</param>
        protected void OnDataPointChanged(object sender, PropertyChangedEventArgs e)
        {
            DataPoint changedPoint = sender as DataPoint;
            if (changedPoint != null && (DataPoints == null || !DataPoints.Any(p => ReferenceEquals(p, changedPoint))))
            {
                changedPoint.PropertyChanged -= OnDataPointChanged;
                return;
            }
            NotifyDataChanged();
            // A change to a point's value marks the geometry dirty and clears the sorted cache,
            // so a changed X takes its new ordering position.
            this._hasChanges = true;
            this.ClearSortedPointsCache();
            OnDataChanged();
        }

        /// <summary>
        /// This method should be called whenever the data of this data serie has changed.
        /// </summary>
        private void OnDataChanged()
        {
            // The redraw request reaches the graph only when the logical parent is a GraphControl.
            // Otherwise the change waits for the next render.
            GraphControl chartControl = LogicalTreeHelper.GetParent(this) as GraphControl;
            if (chartControl != null)
            {
                chartControl.OnDataChanged();
            }
        }

        /// <summary>
        /// Highlights the specified data point.
        /// </summary>
        /// <param name="mousePoint">Point to highlight.</param>
        public override void HighlightDataPoint(DataPoint mousePoint)
        {
            if (DataPoints != null)
            {
                // Every highlighted flag is cleared before the new point is set, so at most one
                // point in this series stays highlighted.
                var oldHighlighted =
                    DataPoints.Where(dp => dp.IsHighlighted);
                foreach (var hl in oldHighlighted)
                {
                    hl.IsHighlighted = false;
                }
            }
            if (null != mousePoint)
            {
                mousePoint.IsHighlighted = true;
            }
            base.HighlightDataPoint(mousePoint);
        }

        /// <summary>
        /// Renders the data on the given DrawingContext.
        /// </summary>
        /// <param name="drawingContext">The drawing context to render on.</param>
        /// <param name="graphControl">Reference to the chartControl.</param>
        /// <param name="clientArea">Size of the available area.</param>
        /// <param name="sizeChanged">The size of the client area has changed since the last rendering.</param>
        public override void OnRender(DrawingContext drawingContext, GraphControl graphControl, Rect clientArea,
                                      bool sizeChanged)
        {
            if (!HasData)
            {
                return;
            }

            Brush upperBrush;
            Brush lowerBrush;
            // On an inverted Y axis the pixel sides of min and max swap, so the brushes are
            // swapped to keep each brush on its named visual side.
            if (graphControl.YAxis.IsInverse)
            {
                upperBrush = LowerAreaBrush;
                lowerBrush = UpperAreaBrush;
            }
            else
            {
                upperBrush = UpperAreaBrush;
                lowerBrush = LowerAreaBrush;
            }

            // if the data is new, the data must be evaluated and prepared for rendering
            if (this._hasChanges || sizeChanged)
            {
                this._lineGeometries.Clear();
                this._lineSegments.Clear();
                this._hitTestGeometries.Clear();
                this._lowerAreaGeometries.Clear();
                this._upperAreaGeometries.Clear();

                // Sorting by XInternal makes the line run left to right, whatever order the points
                // were added in. The result is cached until a data change clears it.
                this.UpdateSortedPointsCache();
                foreach (IList<DataPoint> points in BuildLineSegments(graphControl, this._dataPointsSorted))
                {
                    this._lineSegments.Add(points);

                    // A single-point segment draws only its symbol, because a line or area needs
                    // at least two points.
                    if (points.Count > 1)
                    {
                        this._lineGeometries.Add(BuildPointsGeometry(points, Pen, null));
                        if (lowerBrush != null)
                        {
                            this._lowerAreaGeometries.Add(BuildLowerAreaGeometry(points, graphControl, lowerBrush));
                        }
                        if (upperBrush != null)
                        {
                            this._upperAreaGeometries.Add(BuildUpperAreaGeometry(points, graphControl, upperBrush));
                        }
                    }
                }
                this._hasChanges = false;
            }

            // Guidelines are pushed before the clip and popped after the symbols, so the pushes
            // and pops stay balanced.
            if (SnapsToDevicePixels == true)
            {
                drawingContext.PushGuidelineSet(BuildGuidelines(graphControl));
            }
            // draw the line
            Rect dataClipArea = GetDataClipArea(clientArea);
            // Lines and areas are clipped to the data area, but symbols are drawn after this Pop,
            // so symbols near the edge are never clipped.
            drawingContext.PushClip(new RectangleGeometry(dataClipArea));
            foreach (Geometry area in this._upperAreaGeometries)
            {
                drawingContext.DrawGeometry(upperBrush, null, area);
            }

            foreach (Geometry area in this._lowerAreaGeometries)
            {
                drawingContext.DrawGeometry(lowerBrush, null, area);
            }

            foreach (Geometry line in this._lineGeometries)
            {
                if (IsOutlined)
                {
                    // The white outline is 2 pixels wider than the line, so 1 pixel shows on each
                    // side. Because it is drawn first, the line covers its middle.
                    Pen outline = new Pen(Brushes.White, (Pen == null ? 0 : Pen.Thickness) + 2) { StartLineCap = PenLineCap.Round, EndLineCap = PenLineCap.Round };
                    outline.Freeze();
                    drawingContext.DrawGeometry(null, outline, line);
                }
                drawingContext.DrawGeometry(null, Pen, line);
            }
            drawingContext.Pop();

            // now draw symbols on each line segment
            foreach (IList<DataPoint> points in this._lineSegments)
            {
                this.DrawSymbols(points, drawingContext, graphControl);
            }

            if (SnapsToDevicePixels == true)
            {
                drawingContext.Pop();
            }
        }

        private GuidelineSet BuildGuidelines(GraphControl graphControl)
        {
            GuidelineSet guidelines = new GuidelineSet();
            Axis xAxis = graphControl.XAxis;
            Axis yAxis = graphControl.YAxis;
            // Guidelines are offset by half the stroke so that the edges of a line centred on a
            // data position fall on device pixels. These use unsorted, unconverted DataPoints, and
            // missing points are included as well.
            double halfPen = StrokeThickness / 2;

            foreach (var dataPoint in DataPoints)
            {
                double x = xAxis.GetPositionByValue(dataPoint.XInternal);
                double y = yAxis.GetPositionByValue(dataPoint.YInternal);

                guidelines.GuidelinesX.Add(x + halfPen);
                guidelines.GuidelinesY.Add(y + halfPen);
            }
            return guidelines;
        }

        private IEnumerable<IList<DataPoint>> BuildLineSegments(GraphControl graphControl, IEnumerable<DataPoint> dataPoints)
        {
            IList<DataPoint> points = new List<DataPoint>(DataPoints.Count);
            Axis xAxis = graphControl.XAxis;
            Axis yAxis = graphControl.YAxis;
            foreach (DataPoint p in dataPoints)
            {
                // A missing Y value breaks the line: the current run is emitted and a new one
                // started. Consecutive or leading missing values therefore yield empty runs, which
                // OnRender skips drawing.
                if(p.YInternal == DataPoint.Missing)
                {
                    yield return points;
                    points = new List<DataPoint>(DataPoints.Count);
                    continue;
                }
                Symbol symbol = Symbols.Empty;
                bool isHighlighted = false;
                // Points outside the axis range still contribute to the line, which is later
                // clipped, but they lose their symbol and highlight so that no marker is drawn
                // outside the plot.
                if (p.X >= xAxis.Min && p.X <= xAxis.Max && p.Y >= yAxis.Min && p.Y <= yAxis.Max)
                {
                    symbol = p.Symbol;
                    isHighlighted = p.IsHighlighted;
                }

                double x = xAxis.GetPositionByValue(p.XInternal);
                double y = yAxis.GetPositionByValue(p.YInternal);

                // The clone carries pixel coordinates in its internal X/Y, which DrawSymbols and
                // the geometry builders read as positions.
                DataPoint point = p.Clone(x, y, symbol, isHighlighted);
                points.Add(point);
            }
            yield return points;
        }

        private void DrawSymbols(IEnumerable<DataPoint> sortedPoints, DrawingContext drawingContext, GraphControl graphControl)
        {
            Brush fill = Foreground;

            foreach (DataPoint point in sortedPoints)
            {
                Symbol symbol = this.ResolveSymbol(point);
                if (symbol != null && symbol != Symbols.Empty)
                {
                    Pen pen = new Pen(point.Stroke ?? fill, symbol.Stroke == null ? 2 : symbol.Stroke.Thickness);
                    pen.Freeze();
                    drawingContext.PushTransform(new TranslateTransform(point.XInternal, point.YInternal));
                    // The scale is pushed after the translation, so symbols scale around their own
                    // data point rather than around the origin. Each push is matched by the Pop
                    // that follows.
                    if (graphControl.SymbolScale != 1)
                    {
                        ScaleTransform scaleTransform = new ScaleTransform(graphControl.SymbolScale, graphControl.SymbolScale);
                        drawingContext.PushTransform(scaleTransform);
                    }
                    if (IsOutlined)
                    {
                        drawingContext.DrawGeometry(Brushes.White, this._outlinePen, symbol.Geometry);
                    }
                    drawingContext.DrawGeometry(point.Fill ?? symbol.Fill, pen, symbol.Geometry);
                    if (graphControl.SymbolScale != 1)
                    {
                        drawingContext.Pop();
                    }
                    drawingContext.Pop();
                }
            }
        }

        internal override DrawingImage GetCurveSymbol()
        {
            if (Symbol == null)
            {
                return null;
            }

            DrawingImage result = new DrawingImage();
            DrawingGroup drawingGroup = new DrawingGroup();
            // Create a geometry for the shape and fill it with the specified Brush.
            Pen pen = new Pen(Foreground, Symbol.Stroke == null ? 2 : Symbol.Stroke.Thickness);
            pen.Freeze();
            LineGeometry lineGeometry = new LineGeometry(new Point(-15, 0), new Point(15, 0));
            // The legend line uses the series Pen, so selection doubling and the dash style appear
            // in the legend, while the symbol uses its own stroke thickness, which defaults to 2.
            GeometryDrawing lineDrawing = new GeometryDrawing(Symbol.Fill, Pen, lineGeometry);
            drawingGroup.Children.Add(lineDrawing);
            if(IsOutlined)
            {
                lineDrawing = new GeometryDrawing(Brushes.White, this._outlinePen, Symbol.Geometry);
                drawingGroup.Children.Add(lineDrawing);
            }

            lineDrawing = new GeometryDrawing(Symbol.Fill, pen, Symbol.Geometry);
            drawingGroup.Children.Add(lineDrawing);

            result.Drawing = drawingGroup;
            return result;
        }

        private Geometry BuildLowerAreaGeometry(IList<DataPoint> sortedPoints, GraphControl graphControl, Brush lowerBrush)
        {
            // The area is closed by dropping vertical edges from the first and last points down to
            // the pixel position of the axis minimum. This requires at least one point, and
            // OnRender only calls it for segments with more than one point.
            double yOval = graphControl.YAxis.GetPositionByValue(graphControl.YAxis.Min);
            List<DataPoint> areaPoints = new List<DataPoint>(sortedPoints.Count + 2)
                                             {new DataPoint(sortedPoints[0].XInternal, yOval)};
            areaPoints.AddRange(sortedPoints);
            areaPoints.Add(new DataPoint(sortedPoints[sortedPoints.Count - 1].XInternal, yOval));
            return BuildPointsGeometry(areaPoints, null, lowerBrush);
        }

        private Geometry BuildUpperAreaGeometry(IList<DataPoint> sortedPoints, GraphControl graphControl, Brush upperBrush)
        {
            // Same construction as the lower area, but closed against the axis maximum, so it
            // fills between the curve and the top of the plot.
            double yOval = graphControl.YAxis.GetPositionByValue(graphControl.YAxis.Max);
            List<DataPoint> areaPoints = new List<DataPoint>(sortedPoints.Count + 2)
                                             { new DataPoint(sortedPoints[0].XInternal, yOval, (Symbol)null) };
            areaPoints.AddRange(sortedPoints);
            areaPoints.Add(new DataPoint(sortedPoints[sortedPoints.Count - 1].XInternal, yOval));
            return BuildPointsGeometry(areaPoints, null, upperBrush);
        }

        private Geometry BuildPointsGeometry(IList<DataPoint> sortedPoints, Pen pen, Brush brush)
        {
            StreamGeometry linesGeometry = new StreamGeometry();
            using (StreamGeometryContext ctx = linesGeometry.Open())
            {
                int pointCount = sortedPoints.Count;
                for (int lineIdx = 0; lineIdx < pointCount; lineIdx++)
                {
                    DataPoint dataPoint = sortedPoints[lineIdx];
                    if (lineIdx == 0)
                    {
                        // The figure is filled only when a brush is given, so area polygons fill
                        // while line geometries stay unfilled. The figure is left open; the fill
                        // still closes it implicitly.
                        ctx.BeginFigure(dataPoint, brush != null, false);
                    }
                    else if (this.IsBezier)
                    {
                        Point ctrl1 = dataPoint;
                        Point ctrl2 = dataPoint;
                        if (lineIdx > 0)
                        {
                            // catmull-rom
                            Vector prelastPoint = CalculateVirtualPreLastPoint(sortedPoints, lineIdx);
                            Vector nextPoint = CalculateVirtualNextPoint(sortedPoints, lineIdx);
                            CalculateBezierControlPoints(prelastPoint, sortedPoints[lineIdx - 1], dataPoint, nextPoint, out ctrl1, out ctrl2);
                        }
                        // Segments are stroked only when a pen is given. Area geometries pass a
                        // null pen, so their edges are never stroked.
                        ctx.BezierTo(ctrl1, ctrl2, dataPoint, pen != null, true);
                    }
                    else
                    {
                        ctx.LineTo(dataPoint, pen != null, false);
                    }
                }
            }
            linesGeometry.Freeze();
            // Every geometry built here, including the area fills, is appended to the hit-test
            // list, which is only cleared when OnRender rebuilds. Contains therefore reflects the
            // last render, not the current data.
            this._hitTestGeometries.Add(linesGeometry);
            return linesGeometry;
        }

        private static Vector CalculateVirtualNextPoint(IList<DataPoint> points, int index)
        {
            Vector virtualNextPoint;
            if (index + 1 < points.Count)
            {
                virtualNextPoint = points[index + 1];
            }
            else
            {
                // The missing next point is extrapolated by repeating the last chord. For example,
                // points (0,0) and (10,5) give the virtual next point (20,10). This branch needs
                // index >= 1, and BuildPointsGeometry only calls it from lineIdx 1 onwards.
                Vector lastLine = points[index] - points[index - 1];
                virtualNextPoint = (Vector)points[index] + lastLine;
            }
            return virtualNextPoint;
        }

        private static Vector CalculateVirtualPreLastPoint(IList<DataPoint> points, int index)
        {
            Vector virtualPreLastPoint;
            if (index > 1)
            {
                virtualPreLastPoint = points[index - 2];
            }
            else
            {
                // The missing pre-last point is reflected backwards from the first chord. For
                // example, (0,0) and (10,5) give (-10,-5).
                Vector lastLine = points[index] - points[index - 1];
                virtualPreLastPoint = points[index - 1] - lastLine;
            }
            return virtualPreLastPoint;
        }

        private static void CalculateBezierControlPoints(Vector point0, Vector point1, Vector point2, Vector point3, out Point ctrl1, out Point ctrl2)
        {
            //     Point3----------Point4
            //      /                 \
            //     /                   \
            //    /                     \
            // Point1                   Point2
            //
            //                   |
            //                   |
            //                   V
            //
            //           Ctrl2   Point3   Ctrl3
            //             \      |       /
            //              \     |      /
            //               \    |     /
            //    Ctrl1      Point1    Point2      Ctrl4
            //        \        /          \        /
            //         \      /            \      /
            //          \    /              \    /
            //           Point0             Point3
            // Catmull-Rom

            Vector middle01 = (point0 + point1) / 2.0;
            Vector middle12 = (point1 + point2) / 2.0;
            Vector middle23 = (point2 + point3) / 2.0;
            double d1, d2, d3;
            double splineTension;
            Vector m1, m2;
            // calculate P1, which crosses the middle of line P0-P1-P2
            d1 = (point1 - point0).Length;
            d2 = (point2 - point1).Length;
            d3 = (point3 - point2).Length;
            // If two consecutive points coincide, d1 + d2 (or d2 + d3) can be zero and the tension
            // becomes NaN, which then propagates into both control points.
            splineTension = d1 / (d1 + d2);
            m1 = middle01 + (middle12 - middle01) * splineTension;

            splineTension = d2 / (d2 + d3);
            m2 = middle12 + (middle23 - middle12) * splineTension;
            // Shifting by (point1 - m1) moves the midpoint construction so that it passes through
            // point1. Each control point ends up halfway between the shifted m and the shifted
            // middle12, so the curve leaves point1 and arrives at point2 along that tangent.
            ctrl1 = (Point)(m1 + (middle12 - m1) * 0.5 + point1 - m1);
            ctrl2 = (Point)(m2 + (middle12 - m2) * 0.5 + point2 - m2);
        }

        private void UnRegisterDataPoints(IList dataPoints)
        {
            if (dataPoints != null)
            {
                foreach (DataPoint dataPoint in dataPoints)
                {
                    dataPoint.PropertyChanged -= OnDataPointChanged;
                }
            }
        }

        private void RegisterDataPoints(IList dataPoints)
        {
            if (dataPoints != null)
            {
                foreach (DataPoint dataPoint in dataPoints)
                {
                    dataPoint.PropertyChanged += OnDataPointChanged;
                }
            }
        }

        /// <summary>
        /// Checks if the specified position lies on the dataserie representation within the chart.
        /// </summary>
        public override bool Contains(Point position)
        {
            Brush upperBrush = UpperAreaBrush;
            Brush lowerBrush = LowerAreaBrush;

            if (!HasData)
            {
                return false;
            }

            foreach (StreamGeometry geometry in this._hitTestGeometries)
            {
                // Area fills are hit-tested only when a brush is set. Both checks allow a 5-pixel
                // absolute tolerance around the geometry.
                if (upperBrush != null || lowerBrush != null)
                {
                    if (geometry.FillContains(position, 5, ToleranceType.Absolute))
                    {
                        return true;
                    }
                }
                if (geometry.StrokeContains(Pen, position, 5, ToleranceType.Absolute))
                {
                    return true;
                }
            }

            return false;
        }

        private void ClearSortedPointsCache()
        {
            this._dataPointsSorted = null;
        }

        private void UpdateSortedPointsCache()
        {
            if (this._dataPointsSorted == null)
            {
                var points = this.DataPoints;
                if (points != null)
                {
                    // OrderBy is a stable sort, so points with equal X keep their insertion order.
                    this._dataPointsSorted = points.OrderBy(x => x.XInternal).ToList();
                }
                else
                {
                    this._dataPointsSorted = new List<DataPoint>(0);
                }
            }
        }

        private void EnsureDataPointCollectionInitialized()
        {
            if (this.DataPoints == null)
            {
                // Assigning a new collection goes through DataPointsPropertyChanged, which
                // subscribes to it before the caller adds to it.
                this.DataPoints = new ObservableCollection<DataPoint>();
            }
        }
    }
}
