/*
 * Maps data values to pixel positions for a graph axis and draws its ticks. Every dependency
 * property is registered with the same change callback. That callback swaps the scale when
 * AxisType changes, empties the automatic ticks, invalidates measure and render and raises
 * Changed. The next MeasureOverride then asks the current scale to build ticks for the available
 * length and sizes the axis from them, and OnRender draws the ticks that lie within Min and Max.
 * Value and position conversions, and IsDataDependant, are all delegated to the scale held in
 * _scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    /// <summary>
    /// An axis of the graph: it maps values to pixels through the scale chosen by AxisType, builds
    /// its ticks when measured and draws them with their labels. A change of the range or the scale
    /// raises the bubbling Changed event, which the GraphControl handles to redraw.
    /// </summary>
    public class Axis : Control
    {
        /// <summary>
        /// Raised from the shared change callback after any property of the axis changes, with the
        /// axis as source; it bubbles, so an ancestor can handle it for every axis it contains.
        /// </summary>
        public static readonly RoutedEvent ChangedEvent = EventManager.RegisterRoutedEvent("Changed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Axis));

        /// <summary>
        /// Registering through the Register helper gives each of these properties the shared change
        /// callback, so even a pen, brush or label setting clears the automatic ticks and raises
        /// Changed.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = Register("Orientation", Orientation.Horizontal);
        public static readonly DependencyProperty MinProperty = Register("Min", 0.0);
        public static readonly DependencyProperty MaxProperty = Register("Max", 100.0);
        public static readonly DependencyProperty IsInverseProperty = Register("IsInverse", false);
        public static readonly DependencyProperty AxisTypeProperty = Register("AxisType", AxisType.Linear);
        public static readonly DependencyProperty LogBaseProperty = Register("LogBase", 10.0);
        public static readonly DependencyProperty UnitProperty = Register("Unit", string.Empty);
        public static readonly DependencyProperty FormatProperty = Register("Format", (string)null);
        public static readonly DependencyProperty CustomFormatterProperty = Register("CustomFormatter", (ICustomLabelFormatter)null);
        public static readonly DependencyProperty IsScientificNotationProperty = Register("IsScientificNotation", false);
        public static readonly DependencyProperty ShowLabelsProperty = Register("ShowLabels", true);
        public static readonly DependencyProperty ShowUnitOnLabelsProperty = Register("ShowUnitOnLabels", false);
        public static readonly DependencyProperty ShowLabelsDisplacedProperty = Register("ShowLabelsDisplaced", false);
        public static readonly DependencyProperty LabelsTextHeightProperty = Register("LabelsTextHeight", 0.0);
        public static readonly DependencyProperty LabelsTextTrimmingProperty = Register("LabelsTextTrimming", TextTrimming.None);
        /// <summary>
        /// Null by default, which makes the Ticks getter fall back to the automatic ticks.
        /// </summary>
        public static readonly DependencyProperty TicksProperty = Register("Ticks", (TickList)null);
        public static readonly DependencyProperty MajorTickSizeProperty = Register("MajorTickSize", 5.0);
        public static readonly DependencyProperty MinorTickSizeProperty = Register("MinorTickSize", 3.0);
        public static readonly DependencyProperty MajorTickPenProperty = Register("MajorTickPen", (Pen)null);
        public static readonly DependencyProperty MinorTickPenProperty = Register("MinorTickPen", (Pen)null);
        public static readonly DependencyProperty MajorGridLinesThicknessProperty = Register("MajorGridLinesThickness", 1.0);
        public static readonly DependencyProperty MinorGridLinesThicknessProperty = Register("MinorGridLinesThickness", 1.0);
        public static readonly DependencyProperty ZeroLineBrushProperty = Register("ZeroLineBrush", (Brush)null);
        public static readonly DependencyProperty MajorGridColorProperty = Register("MajorGridColor", (Brush)null);
        public static readonly DependencyProperty MinorGridColorProperty = Register("MinorGridColor", (Brush)null);

        /// <summary>
        /// The same list instance for the life of the axis: the change callback clears it and
        /// ReplaceAutoTicks refills it, so anything holding AutoTicks sees those updates.
        /// </summary>
        private readonly TickList _autoTicks = new TickList();
        /// <summary>
        /// Replaced only when AxisType changes; other property changes keep the same scale
        /// instance.
        /// </summary>
        private ScaleBase _scale;

        public Axis()
        {
            // Runs before any property is set from markup, so AxisType still has its default
            // Linear here; a later AxisType assignment goes through the change callback, which
            // builds the matching scale.
            _scale = CreateScale();
        }

        public event RoutedEventHandler Changed
        {
            add { AddHandler(ChangedEvent, value); }
            remove { RemoveHandler(ChangedEvent, value); }
        }

        public Orientation Orientation { get { return (Orientation)GetValue(OrientationProperty); } set { SetValue(OrientationProperty, value); } }
        public double Min { get { return (double)GetValue(MinProperty); } set { SetValue(MinProperty, value); } }
        public double Max { get { return (double)GetValue(MaxProperty); } set { SetValue(MaxProperty, value); } }
        public bool IsInverse { get { return (bool)GetValue(IsInverseProperty); } set { SetValue(IsInverseProperty, value); } }
        public AxisType AxisType { get { return (AxisType)GetValue(AxisTypeProperty); } set { SetValue(AxisTypeProperty, value); } }
        public double LogBase { get { return (double)GetValue(LogBaseProperty); } set { SetValue(LogBaseProperty, value); } }
        public string Unit { get { return (string)GetValue(UnitProperty); } set { SetValue(UnitProperty, value); } }
        public string Format { get { return (string)GetValue(FormatProperty); } set { SetValue(FormatProperty, value); } }
        public ICustomLabelFormatter CustomFormatter { get { return (ICustomLabelFormatter)GetValue(CustomFormatterProperty); } set { SetValue(CustomFormatterProperty, value); } }
        public bool IsScientificNotation { get { return (bool)GetValue(IsScientificNotationProperty); } set { SetValue(IsScientificNotationProperty, value); } }
        public bool ShowLabels { get { return (bool)GetValue(ShowLabelsProperty); } set { SetValue(ShowLabelsProperty, value); } }
        public bool ShowUnitOnLabels { get { return (bool)GetValue(ShowUnitOnLabelsProperty); } set { SetValue(ShowUnitOnLabelsProperty, value); } }
        public bool ShowLabelsDisplaced { get { return (bool)GetValue(ShowLabelsDisplacedProperty); } set { SetValue(ShowLabelsDisplacedProperty, value); } }
        public double LabelsTextHeight { get { return (double)GetValue(LabelsTextHeightProperty); } set { SetValue(LabelsTextHeightProperty, value); } }
        public TextTrimming LabelsTextTrimming { get { return (TextTrimming)GetValue(LabelsTextTrimmingProperty); } set { SetValue(LabelsTextTrimmingProperty, value); } }
        public double MajorTickSize { get { return (double)GetValue(MajorTickSizeProperty); } set { SetValue(MajorTickSizeProperty, value); } }
        public double MinorTickSize { get { return (double)GetValue(MinorTickSizeProperty); } set { SetValue(MinorTickSizeProperty, value); } }
        public Pen MajorTickPen { get { return (Pen)GetValue(MajorTickPenProperty); } set { SetValue(MajorTickPenProperty, value); } }
        public Pen MinorTickPen { get { return (Pen)GetValue(MinorTickPenProperty); } set { SetValue(MinorTickPenProperty, value); } }
        public double MajorGridLinesThickness { get { return (double)GetValue(MajorGridLinesThicknessProperty); } set { SetValue(MajorGridLinesThicknessProperty, value); } }
        public double MinorGridLinesThickness { get { return (double)GetValue(MinorGridLinesThicknessProperty); } set { SetValue(MinorGridLinesThicknessProperty, value); } }
        public Brush ZeroLineBrush { get { return (Brush)GetValue(ZeroLineBrushProperty); } set { SetValue(ZeroLineBrushProperty, value); } }

        /// <summary>
        /// The custom ticks when some are set; otherwise the ticks the scale built.
        /// </summary>
        public TickList Ticks
        {
            // A custom list replaces the automatic ticks entirely; setting Ticks back to null
            // returns to them.
            get { return (TickList)GetValue(TicksProperty) ?? _autoTicks; }
            set { SetValue(TicksProperty, value); }
        }

        public IEnumerable<Tick> AutoTicks
        {
            get { return _autoTicks; }
        }

        /// <summary>
        /// The length of the axis in pixels along its orientation.
        /// </summary>
        public double Dimension
        {
            // Reads the actual size, so it is 0 until the axis has been laid out.
            get { return Orientation == Orientation.Horizontal ? ActualWidth : ActualHeight; }
        }

        public bool IsDataDependant
        {
            get { return _scale.IsDataDependant; }
        }

        public GraphControl GraphControl
        {
            // Null unless the logical parent is a GraphControl.
            get { return LogicalTreeHelper.GetParent(this) as GraphControl; }
        }

        public double GetPositionByValue(double value, bool coerceToAxisRange = false)
        {
            return _scale.GetPositionByValue(value, coerceToAxisRange);
        }

        public double GetValueByPosition(double position)
        {
            // Always passes false for the coercion flag, unlike GetPositionByValue, which lets the
            // caller choose.
            return _scale.GetValueByPosition(position, false);
        }

        public bool IsInRange(double value)
        {
            // Inclusive at both ends and independent of which bound is larger: with Min 100 and
            // Max 0, both 50 and 100 are in range.
            return value >= Math.Min(Min, Max) && value <= Math.Max(Min, Max);
        }

        /// <summary>
        /// Returns the value of the nearest visible tick, or the value itself when there is none.
        /// </summary>
        public double SnapToGrid(double value)
        {
            // Hidden ticks are skipped, and the custom ticks are used when set. OrderBy keeps list
            // order on ties: with ticks 0, 10, 20, the value 14 snaps to 10, and 15 also snaps to
            // 10 because it comes before 20.
            var ticks = Ticks.Where(t => t.Type != TickType.Hidden).ToList();
            return ticks.Count == 0 ? value : ticks.OrderBy(t => Math.Abs(t.Value - value)).First().Value;
        }

        public void ReplaceAutoTicks(IEnumerable<Tick> ticks)
        {
            // Copied before clearing, so passing a sequence that reads from the automatic ticks
            // themselves, such as AutoTicks, does not lose the items.
            var newTicks = ticks.ToList();
            _autoTicks.Clear();
            newTicks.ForEach(_autoTicks.Add);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            var isHorizontal = Orientation == Orientation.Horizontal;
            // The scale builds ticks for the length offered along the orientation, not for the
            // final arranged size.
            _scale.BuildTicks(isHorizontal ? constraint.Width : constraint.Height);

            // The axis takes the space of its largest tick across its orientation; along it, it
            // fills what the layout gives.
            var extent = Ticks.Select(t => t.Measure(this)).Select(s => isHorizontal ? s.Height : s.Width).DefaultIfEmpty(0).Max();
            // Asks for no length along the orientation. Example: a horizontal axis whose tallest
            // tick measures 18 pixels requests 0 by 18; with no ticks DefaultIfEmpty gives 0 by 0.
            return isHorizontal ? new Size(0, extent) : new Size(extent, 0);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Ticks outside Min and Max still count toward the measured size but are not drawn.
            foreach (var tick in Ticks.Where(t => IsInRange(t.Value)))
            {
                tick.Render(this, _scale, drawingContext);
            }
        }

        private static DependencyProperty Register<T>(string name, T defaultValue)
        {
            // T sets the property type from the default value, which is why the null defaults
            // above are cast, e.g. (Pen)null; a bare null would leave T uninferable.
            return DependencyProperty.Register(name, typeof(T), typeof(Axis), new FrameworkPropertyMetadata(defaultValue, OnAxisPropertyChanged));
        }

        /// <summary>
        /// Any change rebuilds the ticks (their labels are cached) and the scale when the type
        /// changed, then tells the graph.
        /// </summary>
        private static void OnAxisPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var axis = (Axis)sender;
            if (e.Property == AxisTypeProperty)
            {
                // Recreated before the ticks are cleared and measure is invalidated, so the next
                // measure builds ticks with the new scale.
                axis._scale = axis.CreateScale();
            }

            // Until the ticks are rebuilt the automatic list is empty, so with no custom ticks
            // SnapToGrid returns values unchanged.
            axis._autoTicks.Clear();
            axis.InvalidateMeasure();
            axis.InvalidateVisual();
            axis.RaiseEvent(new RoutedEventArgs(ChangedEvent, axis));
        }

        private ScaleBase CreateScale()
        {
            switch (AxisType)
            {
                case AxisType.Logarithmic:
                    return new LogarithmicScale(this);
                case AxisType.Discrete:
                    return new DiscreteScale(this);
                // Linear and any other value fall through to the linear scale.
                default:
                    return new LinearScale(this);
            }
        }
    }
}
