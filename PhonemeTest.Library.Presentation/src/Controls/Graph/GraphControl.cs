/*
 * Implements a WPF chart control. It draws data series, grid lines, annotations and adorners
 * through presenter parts found in its template, and lets the user add, drag, remove and select
 * points with the mouse and the context menu. Dependency properties hold the data and styling, and
 * their change callbacks hook collection events, keep series, annotations, axes and adorners in
 * the logical tree, and invalidate the matching presenters. OnApplyTemplate must run before any
 * mouse handling, because it picks MainDataSeriesPresenter, the element every mouse position and
 * hit test is measured against. Positions and data values are converted through XAxis and YAxis,
 * and a dragged point stays in edit mode in _dragPoint from button press to release.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using Norlebex.Core;
using Norlebex.Core.Collections;
using Norlebex.Core.Presentation;
using Norlebex.Core.Presentation.Commands;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    /// <summary>
    /// Named parts the template may supply. OnApplyTemplate looks each one up by name and
    /// null-checks the result, so a template can leave any of them out. DataSeries is the XAML
    /// content property, so series written as child elements of the control land in that
    /// collection.
    /// </summary>
    [TemplatePart(Name = "PART_InFrontAdornerPresenter", Type = typeof(AdornerPresenter))]
    [TemplatePart(Name = "PART_BehindGridLinesAnnotationsPresenter", Type = typeof(AnnotationsPresenter))]
    [TemplatePart(Name = "PART_CompressedGridLinesPresenter", Type = typeof(GridLinesPresenter))]
    [TemplatePart(Name = "PART_DataSeriesPresenter", Type = typeof(DataSeriesPresenter))]
    [TemplatePart(Name = "PART_GridLinesPresenter", Type = typeof(GridLinesPresenter))]
    [TemplatePart(Name = "PART_BehindAdornerPresenter", Type = typeof(AdornerPresenter))]
    [TemplatePart(Name = "PART_BehindDataSeriesAnnotationsPresenter", Type = typeof(AnnotationsPresenter))]
    [TemplatePart(Name = "PART_CompressedFadedAreaPresenter", Type = typeof(GridLinesPresenter))]
    [TemplatePart(Name = "PART_CompressedDataSeriesPresenter", Type = typeof(GridLinesPresenter))]
    [TemplatePart(Name = "PART_OverlayPresenter", Type = typeof(ContentPresenter))]
    [TemplatePart(Name = "PART_Legend", Type = typeof(ListBox))]
    [TemplatePart(Name = "PART_InfrontDataSeriesAnnotationsPresenter", Type = typeof(AnnotationsPresenter))]
    [TemplatePart(Name = "PART_LayoutGrid", Type = typeof(FrameworkElement))]
    [ContentProperty("DataSeries")]
    public class GraphControl : Control
    {
        #region fields

        /// <summary>
        /// Stored only: it has no change callback, and no code in this class reads it.
        /// </summary>
        public static readonly DependencyProperty FontBrushProperty = DependencyProperty.Register("FontBrush", typeof(Brush), typeof(GraphControl), new PropertyMetadata(default(Brush)));

        /// <summary>
        /// Changing XAxisStyle copies the new style straight onto the XAxis instance;
        /// OnApplyTemplate assigns it again when it is non-null.
        /// </summary>
        public static readonly DependencyProperty XAxisStyleProperty = DependencyProperty.Register("XAxisStyle",
                                                                                                   typeof(Style),
                                                                                                   typeof(GraphControl),
                                                                                                   
                                                                                                   new FrameworkPropertyMetadata(null,
                                                                                                                                 FrameworkPropertyMetadataOptions.AffectsRender,
                                                                                                                                 XAxisStylePropertyChanged));

        /// <summary>
        /// Mirror of XAxisStyle for YAxis: the callback copies the style onto the axis, and
        /// OnApplyTemplate reapplies a non-null value.
        /// </summary>
        public static readonly DependencyProperty YAxisStyleProperty = DependencyProperty.Register("YAxisStyle",
                                                                                                   typeof(Style),
                                                                                                   typeof(GraphControl),
                                                                                                   
                                                                                                   new FrameworkPropertyMetadata(null,
                                                                                                                                 FrameworkPropertyMetadataOptions.AffectsRender,
                                                                                                                                 YAxisStylePropertyChanged));

        /// <summary>
        /// The legend ListBox exists only after OnApplyTemplate, so a style set earlier is kept
        /// here and copied onto the legend when that part is found.
        /// </summary>
        public static readonly DependencyProperty LegendStyleProperty = DependencyProperty.Register("LegendStyle",
                                                                                                   typeof(Style),
                                                                                                   typeof(GraphControl),
                                                                                                   
                                                                                                   new FrameworkPropertyMetadata(null,
                                                                                                                                 FrameworkPropertyMetadataOptions.AffectsRender,
                                                                                                                                 LegendStylePropertyChanged));

        public static readonly DependencyProperty LegendVisibilityProperty = DependencyProperty.Register("LegendVisibility",
                                                                                                         typeof(Visibility),
                                                                                                         typeof(GraphControl),
                                                                                                         
                                                                                                         new FrameworkPropertyMetadata(Visibility.Visible,
                                                                                                                                       FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Starting value of the show flag in UpdateToolTip. When true, the tooltip shows the
        /// formatted mouse value even with no series under the cursor. It is separate from
        /// ShowToolTipp, which gates the per-series texts.
        /// </summary>
        public static readonly DependencyProperty IsShowTooltipProperty = DependencyProperty.Register("IsShowTooltip", typeof(bool), typeof(GraphControl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Every data series presenter found in the template. InvalidateDataSeriesPresenters
        /// repaints them together, and NotifyHighlightedSerieChanged informs them of highlight
        /// changes.
        /// </summary>
        private readonly IList<DataSeriesPresenter> _dataSeriesPresenters = new List<DataSeriesPresenter>();

        /// <summary>
        /// Replacing the collection moves the CollectionChanged subscription from the old
        /// collection to the new one and replays their contents as Remove and Add events. Logical
        /// children, selection handlers and the legend therefore follow the swap.
        /// </summary>
        public static readonly DependencyProperty DataSeriesProperty = DependencyProperty.Register("DataSeries",
                                                                                                   typeof(ObservableCollection<DataSerie>),
                                                                                                   typeof(GraphControl),
                                                                                                   
                                                                                                   new FrameworkPropertyMetadata(null,
                                                                                                                                 FrameworkPropertyMetadataOptions.AffectsRender,
                                                                                                                                 DataSeriesPropertyChanged));

        /// <summary>
        /// Defaults to null. The constructor assigns a fresh collection, which runs
        /// AnnotationsPropertyChanged and wires that collection up.
        /// </summary>
        public static readonly DependencyProperty AnnotationsProperty = DependencyProperty.Register("Annotations",
                                                                                                    typeof(ObservableCollection<Annotation>),
                                                                                                    typeof(GraphControl),
                                                                                                    
                                                                                                    new FrameworkPropertyMetadata(AnnotationsPropertyChanged));

        /// <summary>
        /// Must be true for UpdateToolTip to build a text from the series or point under the mouse.
        /// When false, only IsShowTooltip and the series tooltip extensions decide what is shown.
        /// </summary>
        public static readonly DependencyProperty ShowToolTippProperty = DependencyProperty.Register("ShowToolTipp",
                                                                                                     typeof(bool),
                                                                                                     typeof(GraphControl),
                                                                                                     
                                                                                                     new PropertyMetadata(false));

        /// <summary>
        /// Its callback keeps the CollectionChanged subscription on the current collection, so
        /// added and removed adorners enter and leave the logical tree.
        /// </summary>
        private static readonly DependencyProperty AdornersProperty = DependencyProperty.Register("Adorners",
                                                                                                  typeof(ObservableCollection<Adorner>),
                                                                                                  typeof(GraphControl),
                                                                                                  
                                                                                                  new FrameworkPropertyMetadata(null, OnAdornersPropertyChanged));

        /// <summary>
        /// Template for the overlay part. The change callback copies it to the overlay
        /// ContentPresenter if that part exists, and OnApplyTemplate copies it again.
        /// </summary>
        private static readonly DependencyProperty OverlayTemplateProperty = DependencyProperty.Register("OverlayTemplate",
                                                                                                         typeof(DataTemplate),
                                                                                                         typeof(GraphControl),
                                                                                                         
                                                                                                         new FrameworkPropertyMetadata(null,
                                                                                                                                       OnOverlayTemplatePropertyChanged));

        /// <summary>
        /// Changing CrossPointSymbol, DiagramBackgroundBrush or DiagramStrokeBrush repaints only
        /// the grid line presenters, through GridLineDependingPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty CrossPointSymbolProperty = DependencyProperty.Register("CrossPointSymbol",
                                                                                                         typeof(Symbol),
                                                                                                         typeof(GraphControl),
                                                                                                         
                                                                                                         new FrameworkPropertyMetadata(null,
                                                                                                                                       FrameworkPropertyMetadataOptions.AffectsRender,
                                                                                                                                       GridLineDependingPropertyChanged));

        public static readonly DependencyProperty CrossPointBrushProperty = DependencyProperty.Register("CrossPointBrush",
                                                                                                        typeof(Brush),
                                                                                                        typeof(GraphControl),
                                                                                                        
                                                                                                        new FrameworkPropertyMetadata(null,
                                                                                                                                      FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Copy and clear commands come from outside. OnRemovePoint runs ClearCommand when the last
        /// point of the last series with data is removed.
        /// </summary>
        public static readonly DependencyProperty CopyCommandProperty = DependencyProperty.Register("CopyCommand",
                                                                                                    typeof(ICommand),
                                                                                                    typeof(GraphControl),
                                                                                                    new FrameworkPropertyMetadata());

        public static readonly DependencyProperty ClearCommandProperty = DependencyProperty.Register("ClearCommand",
                                                                                                     typeof(ICommand),
                                                                                                     typeof(GraphControl),
                                                                                                     new FrameworkPropertyMetadata());

        public static readonly DependencyProperty CopyLeftButtonStyleProperty = DependencyProperty.Register("CopyLeftButtonStyle",
                                                                                                            typeof(Style),
                                                                                                            typeof(GraphControl),
                                                                                                            new FrameworkPropertyMetadata());

        public static readonly DependencyProperty CopyRightButtonStyleProperty = DependencyProperty.Register("CopyRightButtonStyle",
                                                                                                             typeof(Style),
                                                                                                             typeof(GraphControl),
                                                                                                             new FrameworkPropertyMetadata());

        public static readonly DependencyProperty ClearButtonStyleProperty = DependencyProperty.Register("ClearButtonStyle",
                                                                                                         typeof(Style),
                                                                                                         typeof(GraphControl),
                                                                                                         new FrameworkPropertyMetadata());

        /// <summary>
        /// When true, OnContextMenuOpening suppresses the context menu.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly",
                                                                                                   typeof(bool),
                                                                                                   typeof(GraphControl),
                                                                                                   
                                                                                                   new FrameworkPropertyMetadata(false,
                                                                                                                                 FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Turns on the hover logic in UpdateHighlightedSeries and the hover clearing in
        /// OnIsMouseOverChanged.
        /// </summary>
        public static readonly DependencyProperty IsHighlightSeriesOnMouseOverProperty = DependencyProperty.Register("IsHighlightSeriesOnMouseOver",
                                                                                                                     typeof(bool),
                                                                                                                     typeof(GraphControl),
                                                                                                                     
                                                                                                                     new FrameworkPropertyMetadata(false,
                                                                                                                                                   FrameworkPropertyMetadataOptions.
                                                                                                                                                       AffectsRender));

        /// <summary>
        /// MergedContextMenuItems concatenates the two menu item lists, base items first.
        /// </summary>
        public static readonly DependencyProperty BaseContextMenuItemsProperty = DependencyProperty.Register("BaseContextMenuItems",
                                                                                                             typeof(System.Collections.IEnumerable),
                                                                                                             typeof(GraphControl),
                                                                                                             
                                                                                                             new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ExtendedContextMenuItemsProperty = DependencyProperty.Register("ExtendedContextMenuItems",
                                                                                                                 typeof(System.Collections.IEnumerable),
                                                                                                                 typeof(GraphControl),
                                                                                                                 
                                                                                                                 new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Point type given to new points in AddOrSetPoint when the caller passes none.
        /// </summary>
        public static readonly DependencyProperty DefaultPointTypeProperty = DependencyProperty.Register("DefaultPointType",
                                                                                                         typeof(object),
                                                                                                         typeof(GraphControl),
                                                                                                         new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius",
                                                                                                     typeof(CornerRadius),
                                                                                                     typeof(GraphControl),
                                                                                                     new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty DiagramBackgroundBrushProperty = DependencyProperty.Register("DiagramBackgroundBrush",
                                                                                                               typeof(Brush),
                                                                                                               typeof(GraphControl),
                                                                                                               
                                                                                                               new FrameworkPropertyMetadata(null,
                                                                                                                                             FrameworkPropertyMetadataOptions.
                                                                                                                                                 AffectsRender,
                                                                                                                                             GridLineDependingPropertyChanged));

        public static readonly DependencyProperty DiagramStrokeBrushProperty = DependencyProperty.Register("DiagramStrokeBrush",
                                                                                                           typeof(Brush),
                                                                                                           typeof(GraphControl),
                                                                                                           
                                                                                                           new FrameworkPropertyMetadata(null,
                                                                                                                                         FrameworkPropertyMetadataOptions.AffectsRender,
                                                                                                                                         GridLineDependingPropertyChanged));

        /// <summary>
        /// Mirrors DataSeries: it is set for each new non-null DataSeries value and again on
        /// Loaded, where a binding on it is pushed back to its source.
        /// </summary>
        private static readonly DependencyProperty DataSeriesViewProperty = DependencyProperty.Register("DataSeriesView",
                                                                                                        typeof(ObservableCollection<DataSerie>),
                                                                                                        typeof(GraphControl),
                                                                                                        new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Width-to-height limits for the control's own size. With both at 0, MeasureOverride and
        /// ArrangeOverride apply no coercion. A positive MaxAspectRatio caps the ratio by
        /// narrowing, and MinAspectRatio shortens the height when the ratio falls below it.
        /// </summary>
        public static readonly DependencyProperty MinAspectRatioProperty = DependencyProperty.Register("MinAspectRatio",
                                                                                                      typeof(double),
                                                                                                      typeof(GraphControl),
                                                                                                      
                                                                                                      new FrameworkPropertyMetadata(0.0));

        public static readonly DependencyProperty MaxAspectRatioProperty = DependencyProperty.Register("MaxAspectRatio",
                                                                                                      typeof(double),
                                                                                                      typeof(GraphControl),
                                                                                                      
                                                                                                      new FrameworkPropertyMetadata(0.0));

        public static readonly DependencyProperty CompressionGridBackgroundProperty = DependencyProperty.Register("CompressionGridBackground",
                                                                                                                  typeof(Brush),
                                                                                                                  typeof(GraphControl),
                                                                                                                  
                                                                                                                  new FrameworkPropertyMetadata(null,
                                                                                                                                                FrameworkPropertyMetadataOptions.
                                                                                                                                                    AffectsRender));

        public static readonly DependencyProperty SymbolScaleProperty = DependencyProperty.Register("SymbolScale",
                                                                                                    typeof(double),
                                                                                                    typeof(GraphControl),
                                                                                                    new FrameworkPropertyMetadata(1.0));

        /// <summary>
        /// Read-only to callers; only OnContextMenuOpening sets it. It holds the point under the
        /// cursor when the menu opens, or null when there is none, and the point commands read it.
        /// </summary>
        public static readonly DependencyPropertyKey ContextPointPropertyKey = DependencyProperty.RegisterReadOnly("ContextPoint",
                                                                                                                   typeof(DataPoint),
                                                                                                                   typeof(GraphControl),
                                                                                                                   new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ContextPointProperty = ContextPointPropertyKey.DependencyProperty;

        /// <summary>
        /// Selection flags read in SelectCurrentDataSerie when the left button is released over the
        /// data area.
        /// </summary>
        public static readonly DependencyProperty AllowDataSerieSelectionProperty = DependencyProperty.Register("AllowDataSerieSelection", typeof(bool), typeof(GraphControl));

        public static readonly DependencyProperty AllowDataPointSelectionProperty = DependencyProperty.Register("AllowDataPointSelection", typeof(bool), typeof(GraphControl));

        /// <summary>
        /// Setting SelectedDataSerie or SelectedDataPoint also flips IsSelected on the new and the
        /// previous object.
        /// </summary>
        public static readonly DependencyProperty SelectedDataSerieProperty = DependencyProperty.Register("SelectedDataSerie", typeof(DataSerie), typeof(GraphControl), new PropertyMetadata(SelectedDataSerieChanged));

        public static readonly DependencyProperty SelectedDataPointProperty = DependencyProperty.Register("SelectedDataPoint", typeof(DataPoint), typeof(GraphControl), new PropertyMetadata(SelectedDataPointChanged));

        /// <summary>
        /// Grid line presenters from the template, including the compressed and faded-area
        /// variants; they are always repainted together.
        /// </summary>
        private readonly IList<GridLinesPresenter> _gridLinesPresenters = new List<GridLinesPresenter>();

        /// <summary>
        /// Annotation and adorner presenters collected in OnApplyTemplate through
        /// RegisterAnnotationPresenter and RegisterAdornerPresenter, which skip parts that are
        /// null.
        /// </summary>
        private readonly IList<AnnotationsPresenter> _annotationsPresenters = new List<AnnotationsPresenter>();

        private readonly IList<AdornerPresenter> _adornerPresenters = new List<AdornerPresenter>();

        /// <summary>
        /// A single tooltip reused for every hover. It is placed relative to
        /// MainDataSeriesPresenter, so ShowToolTip positions it in that presenter's coordinates.
        /// </summary>
        private readonly ToolTip _toolTip = new ToolTip();

        /// <summary>
        /// Backing list for LegendDataSeries. UpdateLegendDataSeries refills this list in place and
        /// then refreshes the view.
        /// </summary>
        private readonly List<DataSerie> _legendDataSeries = new List<DataSerie>();

        private readonly ListCollectionView _legendDataSeriesCollectionView;

        /// <summary>
        /// Tolerance in screen units. GetHitTestArea converts a data value to a position, widens it
        /// by this amount on each side, and converts the result back into data units.
        /// </summary>
        private double _hitTestTolerance = 10.0;

        /// <summary>
        /// Element every mouse position is taken relative to. OnApplyTemplate chooses it and
        /// prefers the compressed presenter.
        /// </summary>
        protected DataSeriesPresenter MainDataSeriesPresenter;

        private ContentPresenter _overlayPresenter;

        private ListBox _legend;

        private FrameworkElement _templateRoot;

        /// <summary>
        /// Point being added or dragged. It is in edit mode from AddOrSetPoint until the button is
        /// released, or until the mouse moves without the left button pressed.
        /// </summary>
        private DataPoint _dragPoint;

        /// <summary>
        /// Series whose EndEdit is called on button release; AddOrSetPoint sets it.
        /// </summary>
        private IEditableDataSerie _lastModifiedSerie;

        /// <summary>
        /// Last coerced arrange size, used by CurrentSize before ActualWidth is known. It is
        /// written only while an aspect ratio limit is active.
        /// </summary>
        private Size _arrangeBounds;

        /// <summary>
        /// Notifiers that call OnIsVisibleChanged and OnIsMouseOverChanged when those properties
        /// change; they are held in fields for the control's lifetime.
        /// </summary>
        private PropertyChangeNotifier _isVisibleNotifier;

        private PropertyChangeNotifier _isMouseOverNotifier;

        /// <summary>
        /// A data value, not a screen position: the value where the context menu opened or where
        /// the last point selection was tried. AddPoint adds its point here.
        /// </summary>
        protected Point ContextPos;

        /// <summary>
        /// Context menu commands, created in the constructor with their CanExecute checks.
        /// RaiseCanExecutePointCommands refreshes all three after any point change.
        /// </summary>
        private readonly Command _contextMenuAddPointCommand;

        private readonly Command _contextMenuRemovePointCommand;

        private readonly Command _contextMenuRemoveAllPointsCommand;

        /// <summary>
        /// Setting IsOutdated to true while the control is not visible clears DataSeries. Setting
        /// it to true while visible, or setting it to false, does nothing in the callback.
        /// </summary>
        public static readonly DependencyProperty IsOutdatedProperty = DependencyProperty.Register("IsOutdated",
                                                                                                   typeof(bool),
                                                                                                   typeof(GraphControl),
                                                                                                   
                                                                                                   new FrameworkPropertyMetadata(false,
                                                                                                                                 FrameworkPropertyMetadataOptions.AffectsRender,
                                                                                                                                 IsOutdatedPropertyChanged));


        /// <summary>
        /// Distance of the tooltip from the mouse in both directions. OnApplyTemplate recomputes it
        /// from 20 device pixels.
        /// </summary>
        private double _tooltipOffset = 20.0;

        /// <summary>
        /// Raised through Notify; AnnotationsCollectionChanged raises it for Annotations.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region public members

        /// <summary>
        /// Makes the control look up its default style keyed by GraphControl, so the theme template
        /// supplies the named parts.
        /// </summary>
        static GraphControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GraphControl), new FrameworkPropertyMetadata(typeof(GraphControl)));
        }

        /// <summary>
        ///     initializes a new instance of the GraphControl class.
        /// </summary>
        public GraphControl()
        {
            // Both axes are created once and added as logical children of the control.
            // LogicalChildren also enumerates them.
            XAxis = new Axis { Orientation = Orientation.Horizontal };
            AddLogicalChild(XAxis);

            YAxis = new Axis { Orientation = Orientation.Vertical };
            AddLogicalChild(YAxis);

            // Assigning the collections here runs their change callbacks, which subscribe to them.
            // Series added as XAML content afterwards go into this DataSeries instance.
            DataSeries = new ObservableCollection<DataSerie>();

            Adorners = new ObservableCollection<Adorner>();
            // Any change to this adorner collection repaints the adorner presenters. The
            // assignment just above has already attached the logical-tree handler to the same
            // collection.
            Adorners.CollectionChanged += (s, e) => InvalidateAdornerPresenters();

            Annotations = new ObservableCollection<Annotation>();

            // Axis.ChangedEvent from either axis routes here; OnAxisChanged repaints grid lines,
            // annotations and data.
            AddHandler(Axis.ChangedEvent, new RoutedEventHandler(OnAxisChanged));

            // Each execute method checks its own CanExecute delegate again before acting.
            _contextMenuAddPointCommand = new Command(AddPoint, CanAddPoint);
            _contextMenuRemovePointCommand = new Command(RemovePoint, CanRemovePoint);
            _contextMenuRemoveAllPointsCommand = new Command(RemoveAllPoints, CanRemoveAllPoints);

            Loaded += OnGraphControlLoaded;
            // These notifiers hide the tooltip when the control becomes hidden or the mouse leaves
            // it.
            _isVisibleNotifier = new PropertyChangeNotifier(this, "IsVisible", OnIsVisibleChanged);
            _isMouseOverNotifier = new PropertyChangeNotifier(this, "IsMouseOver", OnIsMouseOverChanged);

            // The legend view wraps the plain list. The list is refilled and the view refreshed,
            // never replaced.
            _legendDataSeriesCollectionView = new ListCollectionView(_legendDataSeries);
        }

        /// <summary>
        ///     gets the primary X axis
        /// </summary>
        [Category("Axes"), Description("The primary horizontal axis of the chart")]
        public Axis XAxis { get; private set; }

        /// <summary>
        ///     gets the primary Y axis
        /// </summary>
        [Category("Axes"), Description("The primary vertical axis of the chart")]
        public Axis YAxis { get; private set; }

        public Brush FontBrush
        {
            get { return (Brush)GetValue(FontBrushProperty); }
            set { SetValue(FontBrushProperty, value); }
        }

        /// <summary>
        ///     gets/sets the style of the primary X axis
        /// </summary>
        [Category("Axes"), Description("Gets and sets the style of the primary horizontal axis of the chart")]
        public Style XAxisStyle
        {
            get { return (Style)GetValue(XAxisStyleProperty); }
            set { SetValue(XAxisStyleProperty, value); }
        }

        private static void XAxisStylePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var graphControl = sender as GraphControl;
            if (graphControl != null && graphControl.XAxis != null)
            {
                graphControl.XAxis.Style = e.NewValue as Style;
            }
        }

        /// <summary>
        ///     gets/sets the style of the primary Y axis
        /// </summary>
        [Category("Axes"), Description("Gets and sets the style of the primary vertical axis of the chart")]
        public Style YAxisStyle
        {
            get { return (Style)GetValue(YAxisStyleProperty); }
            set { SetValue(YAxisStyleProperty, value); }
        }

        private static void YAxisStylePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var graphControl = sender as GraphControl;
            if (graphControl != null && graphControl.YAxis != null)
            {
                graphControl.YAxis.Style = e.NewValue as Style;
            }
        }

        /// <summary>
        ///     gets/sets the style of the legend
        /// </summary>
        [Category("Common Properties"), Description("Gets and sets the style of the legend")]
        public Style LegendStyle
        {
            get { return (Style)GetValue(LegendStyleProperty); }
            set { SetValue(LegendStyleProperty, value); }
        }

        private static void LegendStylePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var graphControl = sender as GraphControl;
            if (graphControl == null)
            {
                return;
            }
            if (graphControl._legend != null)
            {
                graphControl._legend.Style = e.NewValue as Style;
            }
        }

        /// <summary>
        ///     gets/sets the visibility of the legend
        /// </summary>
        [Category("Common Properties"), Description("Gets and sets the visibility of the legend")]
        public Visibility LegendVisibility
        {
            get { return (Visibility)GetValue(LegendVisibilityProperty); }
            set { SetValue(LegendVisibilityProperty, value); }
        }

        /// <summary>
        ///     gets/sets the visibility of the tooltip
        /// </summary>
        [Category("Common Properties"), Description("Gets and sets if the tooltip is visible")]
        public bool IsShowTooltip
        {
            get { return (bool)GetValue(IsShowTooltipProperty); }
            set { SetValue(IsShowTooltipProperty, value); }
        }

        /// <summary>
        ///     gets/sets the data series
        /// </summary>
        [Category("Data"), Description("Gets and sets the data series")]
        public ObservableCollection<DataSerie> DataSeries
        {
            get { return (ObservableCollection<DataSerie>)GetValue(DataSeriesProperty); }
            set { SetValue(DataSeriesProperty, value); }
        }

        /// <summary>
        /// The data series, or none while DataSeries is null.
        /// </summary>
        private IEnumerable<DataSerie> DataSeriesOrEmpty
        {
            get { return DataSeries ?? Enumerable.Empty<DataSerie>(); }
        }

        private static void DataSeriesPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var graphControl = sender as GraphControl;
            if (graphControl == null)
            {
                return;
            }

            // The Remove replay passes the whole old collection as OldItems. Every old series
            // leaves the logical tree and loses its Selected and Unselected handlers before the
            // new set is added.
            if (e.OldValue != null)
            {
                var serie = (ObservableCollection<DataSerie>)e.OldValue;
                serie.CollectionChanged -= graphControl.DataSeriesCollectionChanged;
                graphControl.DataSeriesCollectionChanged(graphControl,
                                                         new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, serie));
            }

            if (e.NewValue != null)
            {
                var serie = (ObservableCollection<DataSerie>)e.NewValue;
                serie.CollectionChanged += graphControl.DataSeriesCollectionChanged;
                // The Add replay runs the same handler, which also rebuilds the legend, calls the
                // selection hook and calls OnDataChanged.
                graphControl.DataSeriesCollectionChanged(graphControl, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, serie));
                graphControl.DataSeriesView = serie;
            }
        }

        /// <summary>
        ///     gets/sets the annotations
        /// </summary>
        [Category("Data"), Description("Gets and sets the list of annotations")]
        public ObservableCollection<Annotation> Annotations
        {
            get { return (ObservableCollection<Annotation>)GetValue(AnnotationsProperty); }
            set { SetValue(AnnotationsProperty, value); }
        }

        protected static void AnnotationsPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var graphControl = sender as GraphControl;
            if (graphControl == null)
            {
                return;
            }

            // Only the new collection is wired: its CollectionChanged handler is added, and every
            // annotation already in it gets this control as its GraphControl.
            var annotations = e.NewValue as ObservableCollection<Annotation>;
            if (annotations != null)
            {
                annotations.CollectionChanged += graphControl.AnnotationsCollectionChanged;
                foreach (Annotation d in annotations)
                {
                    d.GraphControl = graphControl;
                }
            }
        }

        public bool ShowToolTipp
        {
            get { return (bool)GetValue(ShowToolTippProperty); }
            set { SetValue(ShowToolTippProperty, value); }
        }

        /// <summary>
        ///     gets/sets the Adorners
        /// </summary>
        [Category("Data"), Description("Gets and sets the list of Adorners")]
        public ObservableCollection<Adorner> Adorners
        {
            get { return (ObservableCollection<Adorner>)GetValue(AdornersProperty); }
            set { SetValue(AdornersProperty, value); }
        }

        private static void OnAdornersPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var graphControl = sender as GraphControl;
            if (graphControl == null)
            {
                return;
            }

            var oldValue = e.OldValue as ObservableCollection<Adorner>;
            var newValue = e.NewValue as ObservableCollection<Adorner>;
            if (oldValue != null)
            {
                oldValue.CollectionChanged -= graphControl.OnAdornersCollectionChanged;
            }

            if (newValue != null)
            {
                newValue.CollectionChanged += graphControl.OnAdornersCollectionChanged;
            }

            graphControl.InvalidateAdornerPresenters();
        }

        /// <summary>
        /// Keeps adorners in the logical tree. Added items become logical children and removed
        /// items stop being logical children.
        /// </summary>
        private void OnAdornersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (var newItem in e.NewItems)
                {
                    AddLogicalChild(newItem);
                }
            }

            if (e.OldItems != null)
            {
                foreach (var oldItem in e.OldItems)
                {
                    RemoveLogicalChild(oldItem);
                }
            }
        }

        /// <summary>
        ///     gets/sets the Overlay
        /// </summary>
        [Category("Data"), Description("Gets and sets the Overlay")]
        public DataTemplate OverlayTemplate
        {
            get { return (DataTemplate)GetValue(OverlayTemplateProperty); }
            set { SetValue(OverlayTemplateProperty, value); }
        }

        private static void OnOverlayTemplatePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var graphControl = sender as GraphControl;
            if (graphControl == null)
            {
                return;
            }

            var presenter = graphControl._overlayPresenter;
            if (presenter != null)
            {
                presenter.ContentTemplate = e.NewValue as DataTemplate;
            }
        }

        /// <summary>
        ///     symbol to highlight crosspoints
        /// </summary>
        [Category("Common Properties"), Description("Gets and sets the symbol to highlight crosspoints")]
        public Symbol CrossPointSymbol
        {
            get { return (Symbol)GetValue(CrossPointSymbolProperty); }
            set { SetValue(CrossPointSymbolProperty, value); }
        }

        private static void GridLineDependingPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var graphControl = sender as GraphControl;
            if (graphControl != null)
            {
                graphControl.InvalidateGridLinesPresenter();
            }
        }

        public Brush CrossPointBrush
        {
            get { return (Brush)GetValue(CrossPointBrushProperty); }
            set { SetValue(CrossPointBrushProperty, value); }
        }

        /// <summary>
        ///     gets/sets the copy command
        /// </summary>
        [Description("Gets or sets the copy command")]
        public ICommand CopyCommand
        {
            get { return (ICommand)GetValue(CopyCommandProperty); }
            set { SetValue(CopyCommandProperty, value); }
        }

        /// <summary>
        ///     gets/sets the clear command
        /// </summary>
        [Description("Gets or sets the clear command")]
        public ICommand ClearCommand
        {
            get { return (ICommand)GetValue(ClearCommandProperty); }
            set { SetValue(ClearCommandProperty, value); }
        }

        /// <summary>
        ///     gets/sets the copy button style
        /// </summary>
        [Description("Gets or sets the copy button style")]
        public Style CopyLeftButtonStyle
        {
            get { return (Style)GetValue(CopyLeftButtonStyleProperty); }
            set { SetValue(CopyLeftButtonStyleProperty, value); }
        }

        /// <summary>
        ///     gets/sets the copy button style
        /// </summary>
        [Description("Gets or sets the copy button style")]
        public Style CopyRightButtonStyle
        {
            get { return (Style)GetValue(CopyRightButtonStyleProperty); }
            set { SetValue(CopyRightButtonStyleProperty, value); }
        }

        /// <summary>
        ///     gets/sets the clear button style
        /// </summary>
        [Description("Gets or sets the clear button style")]
        public Style ClearButtonStyle
        {
            get { return (Style)GetValue(ClearButtonStyleProperty); }
            set { SetValue(ClearButtonStyleProperty, value); }
        }

        /// <summary>
        ///     gets/sets if the graph control is readonly
        /// </summary>
        [Category("Common Properties"), Description("Gets or sets if the graph control is readonly")]
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        ///     gets or sets if the data series get hightlighted, when the mouse hovers over them
        /// </summary>
        [Description("Gets or sets if the data series get highlighted, when the mouse hovers over them"), Category("Common Properties")]
        public bool IsHighlightSeriesOnMouseOver
        {
            get { return (bool)GetValue(IsHighlightSeriesOnMouseOverProperty); }
            set { SetValue(IsHighlightSeriesOnMouseOverProperty, value); }
        }

        public IEnumerable BaseContextMenuItems
        {
            get { return (IEnumerable)GetValue(BaseContextMenuItemsProperty); }
            set { SetValue(BaseContextMenuItemsProperty, value); }
        }

        public IEnumerable ExtendedContextMenuItems
        {
            get { return (IEnumerable)GetValue(ExtendedContextMenuItemsProperty); }
            set { SetValue(ExtendedContextMenuItemsProperty, value); }
        }

        /// <summary>
        ///     gets/sets the default type of the point
        /// </summary>
        [Description("Gets or sets the default type of the point"), Category("Common Properties")]
        public object DefaultPointType
        {
            get { return GetValue(DefaultPointTypeProperty); }
            set { SetValue(DefaultPointTypeProperty, value); }
        }

        /// <summary>
        ///     gets/sets the corner radius.
        /// </summary>
        [Description("Gets or sets the corner radius.")]
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public Brush DiagramBackgroundBrush
        {
            get { return (Brush)GetValue(DiagramBackgroundBrushProperty); }
            set { SetValue(DiagramBackgroundBrushProperty, value); }
        }

        public Brush DiagramStrokeBrush
        {
            get { return (Brush)GetValue(DiagramStrokeBrushProperty); }
            set { SetValue(DiagramStrokeBrushProperty, value); }
        }

        public ObservableCollection<DataSerie> DataSeriesView
        {
            get { return (ObservableCollection<DataSerie>)GetValue(DataSeriesViewProperty); }
            set { SetValue(DataSeriesViewProperty, value); }
        }

        public double MinAspectRatio
        {
            get { return (double)GetValue(MinAspectRatioProperty); }
            set { SetValue(MinAspectRatioProperty, value); }
        }

        public double MaxAspectRatio
        {
            get { return (double)GetValue(MaxAspectRatioProperty); }
            set { SetValue(MaxAspectRatioProperty, value); }
        }

        public Brush CompressionGridBackground
        {
            get { return (Brush)GetValue(CompressionGridBackgroundProperty); }
            set { SetValue(CompressionGridBackgroundProperty, value); }
        }

        public double SymbolScale
        {
            get { return (double)GetValue(SymbolScaleProperty); }
            set { SetValue(SymbolScaleProperty, value); }
        }

        public DataPoint ContextPoint
        {
            get { return (DataPoint)GetValue(ContextPointProperty); }
            private set { SetValue(ContextPointPropertyKey, value); }
        }

        public bool AllowDataSerieSelection
        {
            get { return (bool)GetValue(AllowDataSerieSelectionProperty); }
            set { SetValue(AllowDataSerieSelectionProperty, value); }
        }

        public bool AllowDataPointSelection
        {
            get { return (bool)GetValue(AllowDataPointSelectionProperty); }
            set { SetValue(AllowDataPointSelectionProperty, value); }
        }

        public DataSerie SelectedDataSerie
        {
            get { return (DataSerie)GetValue(SelectedDataSerieProperty); }
            set { SetValue(SelectedDataSerieProperty, value); }
        }

        /// <summary>
        /// Sets IsSelected on the new series before clearing it on the old one. Dependency property
        /// callbacks run only when the value actually changes.
        /// </summary>
        private static void SelectedDataSerieChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                ((DataSerie)e.NewValue).IsSelected = true;
            }

            if (e.OldValue != null)
            {
                ((DataSerie)e.OldValue).IsSelected = false;
            }
        }

        public DataPoint SelectedDataPoint
        {
            get { return (DataPoint)GetValue(SelectedDataPointProperty); }
            set { SetValue(SelectedDataPointProperty, value); }
        }

        private static void SelectedDataPointChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                ((DataPoint)e.NewValue).IsSelected = true;
            }

            if (e.OldValue != null)
            {
                ((DataPoint)e.OldValue).IsSelected = false;
            }
        }

        private static void IsOutdatedPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
            {
                return;
            }
            var control = sender as GraphControl;
            if (control == null || control.IsVisible)
            {
                return;
            }
            control.DataSeries.Clear();
        }


        /// <summary>
        ///     gets or sets if a data refresh is pending.
        /// </summary>
        [Category("Common Properties"), Description("Gets or sets if a data refresh is pending.")]
        public bool IsOutdated
        {
            get { return (bool)GetValue(IsOutdatedProperty); }
            set { SetValue(IsOutdatedProperty, value); }
        }

        #endregion

        #region public API

        /// <summary>
        ///     gets the command for the add point context menu entry.
        /// </summary>
        public ICommand ContextMenuAddPointCommand
        {
            get { return _contextMenuAddPointCommand; }
        }

        /// <summary>
        ///     gets the command for the remove point context menu entry.
        /// </summary>
        public ICommand ContextMenuRemovePointCommand
        {
            get { return _contextMenuRemovePointCommand; }
        }

        /// <summary>
        ///     gets the command for the remove all points context menu entry.
        /// </summary>
        public ICommand ContextMenuRemoveAllPointsCommand
        {
            get { return _contextMenuRemoveAllPointsCommand; }
        }

        /// <summary>
        /// Lazy iterator: both properties are read each time it is enumerated, base items first,
        /// then extended items. A null list contributes nothing.
        /// </summary>
        public IEnumerable MergedContextMenuItems
        {
            get
            {
                if (BaseContextMenuItems != null)
                {
                    foreach (var item in BaseContextMenuItems)
                    {
                        yield return item;
                    }
                }

                if (ExtendedContextMenuItems != null)
                {
                    foreach (var item in ExtendedContextMenuItems)
                    {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// With exactly one enabled, editable series, that series is returned whether or not it is
        /// selected. Otherwise the result is the first selected series among them, or null.
        /// Example: with two editable series and neither selected, the result is null, so clicks
        /// add no points.
        /// </summary>
        protected DataSerie FirstSelectedAndEditableSerie
        {
            get
            {
                var editableSeries = DataSeriesOrEmpty.Where(t => t.IsEnabled && t.IsEditable);

                if (editableSeries.Count() == 1)
                {
                    return editableSeries.First();
                }

                return editableSeries.FirstOrDefault(t => t.IsSelected);
            }
        }

        internal IList<DataSeriesPresenter> DataSeriesPresenters
        {
            get { return _dataSeriesPresenters; }
        }

        /// <summary>
        /// First selected series in collection order, editable or not. OnMouseMove uses it to
        /// decide whether the hover value snaps.
        /// </summary>
        public DataSerie FirstSelectedSerie
        {
            get { return DataSeriesOrEmpty.FirstOrDefault(t => t.IsSelected); }
        }

        /// <summary>
        ///     enumerates all axes
        /// </summary>
        internal IEnumerable<Axis> Axes
        {
            // Always exactly XAxis and then YAxis; XAxes and YAxes each yield one axis.
            get
            {
                yield return XAxis;
                yield return YAxis;
            }
        }

        /// <summary>
        ///     enumerates all xaxes
        /// </summary>
        public IEnumerable<Axis> XAxes
        {
            get
            {
                yield return XAxis;
            }
        }

        /// <summary>
        ///     enumerates all yaxes
        /// </summary>
        public IEnumerable<Axis> YAxes
        {
            get
            {
                yield return YAxis;
            }
        }

        public ICollectionView LegendDataSeries
        {
            get { return _legendDataSeriesCollectionView; }
        }

        public ListBox Legend
        {
            get { return _legend; }
        }

        public double HitTestTolerance
        {
            get { return _hitTestTolerance; }
            set { _hitTestTolerance = value; }
        }

        /// <summary>
        /// Falls back in order: the rendered size, then the coerced arrange size, then the measured
        /// desired size, checking only the width for zero. Example: before the first render, with
        /// MaxAspectRatio 2 and arrange bounds 800x300, it returns 600x300.
        /// </summary>
        public Size CurrentSize
        {
            get
            {
                if (ActualWidth != 0)
                {
                    return new Size(ActualWidth, ActualHeight);
                }
                if (_arrangeBounds.Width != 0)
                {
                    return _arrangeBounds;
                }
                return DesiredSize;
            }
        }

        #endregion

        #region protected API

        protected virtual void OnSelectedDataSerieChanged()
        {
        }

        /// <summary>
        /// Without limits, the base measure runs unchanged. Otherwise the coerced constraint is
        /// returned directly as the desired size, without calling the base measure.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            if (MinAspectRatio == 0.0 && MaxAspectRatio == 0.0)
            {
                return base.MeasureOverride(constraint);
            }

            return CoerceSizeToMeetAspectRatio(constraint);
        }

        /// <summary>
        /// Arranges the children in the coerced size and keeps that size for CurrentSize. The
        /// returned size becomes the control's render size.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            if (MinAspectRatio == 0.0 && MaxAspectRatio == 0.0)
            {
                return base.ArrangeOverride(arrangeBounds);
            }

            _arrangeBounds = CoerceSizeToMeetAspectRatio(arrangeBounds);

            return base.ArrangeOverride(_arrangeBounds);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template root joins the logical tree and is the last item LogicalChildren
            // yields.
            _templateRoot = GetTemplateChild<FrameworkElement>("PART_TemplateRoot");
            if (_templateRoot != null)
            {
                AddLogicalChild(_templateRoot);
            }

            // Unhooks the previous legend before replacing it, so a re-templated control stops
            // receiving that legend's selection events.
            if (_legend != null)
            {
                _legend.SelectionChanged -= OnLegendSelectionChanged;
            }
            _legend = GetTemplateChild<ListBox>("PART_Legend");
            if (_legend != null)
            {
                _legend.SelectionChanged += OnLegendSelectionChanged;
                _legend.Style = LegendStyle;
            }

            DataSeriesPresenter dataSeriesPresenter = GetTemplateChild<DataSeriesPresenter>("PART_DataSeriesPresenter");
            if (dataSeriesPresenter != null)
            {
                _dataSeriesPresenters.Add(dataSeriesPresenter);
            }

            DataSeriesPresenter compressedDataSeriesPresenter = GetTemplateChild<DataSeriesPresenter>("PART_CompressedDataSeriesPresenter");
            if (compressedDataSeriesPresenter != null)
            {
                _dataSeriesPresenters.Add(compressedDataSeriesPresenter);
            }

            // Removes the handlers from the previous presenter before a new one is chosen, so each
            // handler stays attached once.
            if (MainDataSeriesPresenter != null)
            {
                PreviewMouseMove -= OnMouseMove;
                MouseLeftButtonDown -= OnMouseLeftButtonDown;
                MouseLeftButtonUp -= OnMouseLeftButtonUp;
                MainDataSeriesPresenter.ToolTipOpening -= OnToolTipOpening;
            }

            // The compressed presenter wins when the template has both. It becomes the reference
            // for all mouse conversions, tooltips and hit tests.
            MainDataSeriesPresenter = compressedDataSeriesPresenter ?? dataSeriesPresenter;

            if (MainDataSeriesPresenter != null)
            {
                // PreviewMouseMove is the tunnelling event, so moves reach the control before its
                // children. The button handlers use the bubbling events.
                PreviewMouseMove += OnMouseMove;
                MouseLeftButtonDown += OnMouseLeftButtonDown;
                MouseLeftButtonUp += OnMouseLeftButtonUp;

                // Relative placement, combined with the offsets set in ShowToolTip, puts the
                // tooltip next to the cursor inside the presenter.
                _toolTip.Placement = PlacementMode.Relative;
                _toolTip.PlacementTarget = MainDataSeriesPresenter;
                MainDataSeriesPresenter.ToolTip = _toolTip;

                // OnToolTipOpening cancels automatic opening while there is no content;
                // UpdateToolTip opens the tooltip itself.
                MainDataSeriesPresenter.ToolTipOpening += OnToolTipOpening;

                MainDataSeriesPresenter.InvalidateVisual();

                _dataSeriesPresenters.Add(MainDataSeriesPresenter);
            }

            GridLinesPresenter gridLinesPresenter = GetTemplateChild<GridLinesPresenter>("PART_GridLinesPresenter");
            if (gridLinesPresenter != null)
            {
                _gridLinesPresenters.Add(gridLinesPresenter);
            }

            GridLinesPresenter compressedGridLinesPresenter = GetTemplateChild<GridLinesPresenter>("PART_CompressedGridLinesPresenter");
            if (compressedGridLinesPresenter != null)
            {
                _gridLinesPresenters.Add(compressedGridLinesPresenter);
            }

            GridLinesPresenter compressedFadedAreaPresenter = GetTemplateChild<GridLinesPresenter>("PART_CompressedFadedAreaPresenter");
            if (compressedFadedAreaPresenter != null)
            {
                _gridLinesPresenters.Add(compressedFadedAreaPresenter);
            }

            RegisterAnnotationPresenter(GetTemplateChild<AnnotationsPresenter>("PART_BehindGridLinesAnnotationsPresenter"));
            RegisterAnnotationPresenter(GetTemplateChild<AnnotationsPresenter>("PART_InfrontDataSeriesAnnotationsPresenter"));
            RegisterAnnotationPresenter(GetTemplateChild<AnnotationsPresenter>("PART_BehindDataSeriesAnnotationsPresenter"));

            RegisterAdornerPresenter(GetTemplateChild<AdornerPresenter>("PART_InFrontAdornerPresenter"));
            RegisterAdornerPresenter(GetTemplateChild<AdornerPresenter>("PART_BehindAdornerPresenter"));
            RegisterAdornerPresenter(GetTemplateChild<AdornerPresenter>("PART_BehindDataGridPresenter"));

            _overlayPresenter = GetTemplateChild<ContentPresenter>("PART_OverlayPresenter");

            if (_overlayPresenter != null)
            {
                _overlayPresenter.ContentTemplate = OverlayTemplate;
            }

            if (XAxisStyle != null && XAxis != null)
            {
                XAxis.Style = XAxisStyle;
            }

            if (YAxisStyle != null && YAxis != null)
            {
                YAxis.Style = YAxisStyle;
            }

            // TransformFromDevice converts 20 device pixels into device-independent units. At a
            // 1.5 scale (144 DPI) the offset becomes 20 / 1.5 = 13.33. Without a presentation
            // source the default of 20 remains.
            var source = PresentationSource.FromVisual(this);
            if (source != null && source.CompositionTarget != null)
            {
                _tooltipOffset = source.CompositionTarget.TransformFromDevice.Transform(new Point(20, 20)).X;
            }
        }

        /// <summary>
        /// Yields series, annotations, both axes, adorners and the template root, in that order.
        /// The order matches the AddLogicalChild calls made when each object was attached.
        /// </summary>
        protected override IEnumerator LogicalChildren
        {
            get
            {
                // A null DataSeries contributes no logical children.
                foreach (DataSerie dataSerie in DataSeriesOrEmpty)
                {
                    yield return dataSerie;
                }

                if (Annotations != null)
                {
                    foreach (Annotation annotation in Annotations)
                    {
                        yield return annotation;
                    }
                }

                foreach (Axis axis in Axes)
                {
                    yield return axis;
                }

                if (Adorners != null)
                {
                    foreach (var adorner in Adorners)
                    {
                        yield return adorner;
                    }
                }

                if (_templateRoot != null)
                {
                    yield return _templateRoot;
                }
            }
        }

        /// <summary>
        /// Draws one rounded rectangle over the whole control. It uses the top border thickness for
        /// every side and the top-left radius for every corner.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            var borderPen = new Pen(BorderBrush, BorderThickness.Top);
            // A frozen pen can no longer change, so WPF does not track it for changes.
            borderPen.Freeze();
            var radius = CornerRadius.TopLeft;

            // Guidelines offset by half the pen width make the border snap to device pixels.
            // Example: a pen of width 1 puts the guidelines at -0.5.
            var guidelines = new GuidelineSet();
            guidelines.GuidelinesX.Add(-borderPen.Thickness / 2);
            guidelines.GuidelinesY.Add(-borderPen.Thickness / 2);
            drawingContext.PushGuidelineSet(guidelines);
            drawingContext.DrawRoundedRectangle(Background, borderPen, new Rect(0, 0, ActualWidth, ActualHeight), radius, radius);
            drawingContext.Pop();
        }

        /// <summary>
        /// Converts the mouse position relative to MainDataSeriesPresenter into axis values, so the
        /// template must have supplied that presenter. With snapToGrid, each coordinate also goes
        /// through its axis's SnapToGrid.
        /// </summary>
        public Point GetValueAtMousePos(bool snapToGrid)
        {
            var position = Mouse.GetPosition(MainDataSeriesPresenter);
            var value = new Point(XAxis.GetValueByPosition(position.X), YAxis.GetValueByPosition(position.Y));
            return snapToGrid ? SnapToGrid(value) : value;
        }

        /// <summary>
        /// A Y equal to DataPoint.Missing passes through unchanged, so callers can still detect the
        /// gap. X is always converted.
        /// </summary>
        public Point GetPositionByValue(DataPoint dataPoint)
        {
            return new Point(XAxis.GetPositionByValue(dataPoint.XInternal),
                             dataPoint.YInternal == DataPoint.Missing ? DataPoint.Missing : YAxis.GetPositionByValue(dataPoint.YInternal));
        }


        /// <summary>
        ///     call this method if the data changed and the plot needs to update itself
        /// </summary>
        public void OnDataChanged()
        {
            InvalidateVisual();
            InvalidateDataSeriesPresenters();

            // Axes whose range depends on the data must be measured and drawn again; otherwise
            // only the control and the presenters repaint.
            if (XAxis.IsDataDependant || YAxis.IsDataDependant)
            {
                XAxis.InvalidateMeasure();
                YAxis.InvalidateMeasure();

                XAxis.InvalidateVisual();
                YAxis.InvalidateVisual();
            }
        }

        /// <summary>
        /// Tells each series presenter and every adorner that the highlighted series changed. The
        /// adorner loop requires Adorners to be non-null.
        /// </summary>
        internal void NotifyHighlightedSerieChanged()
        {
            if (_dataSeriesPresenters == null)
            {
                return;
            }
            foreach (DataSeriesPresenter presenter in _dataSeriesPresenters)
            {
                presenter.HighlightedSerieChanged();
            }
            foreach (Adorner adorner in Adorners)
            {
                adorner.OnHighlightedSeriesChanged();
            }
        }

        internal void InvalidateLegendDataSeries()
        {
            UpdateLegendDataSeries();
        }

        /// <summary>
        /// Repaints every series presenter and then the adorner presenters.
        /// </summary>
        internal void InvalidateDataSeriesPresenters()
        {
            if (_dataSeriesPresenters != null)
            {
                _dataSeriesPresenters.Foreach(p => p.InvalidateVisual());
            }
            InvalidateAdornerPresenters();
        }

        internal void InvalidateGridLinesPresenter()
        {
            if (_gridLinesPresenters != null)
            {
                _gridLinesPresenters.Foreach(p => p.InvalidateVisual());
            }
        }

        internal void InvalidateAnnotationsPresenters()
        {
            _annotationsPresenters.Foreach(p => p.InvalidateVisual());
        }

        internal void InvalidateAdornerPresenters()
        {
            _adornerPresenters.Foreach(p => p.InvalidateVisual());
        }

        /// <summary>
        /// Falls back to FirstSelectedAndEditableSerie when no series is given, and returns null if
        /// there is still none. It searches a zero-width rectangle at position.X: a hit is reused
        /// with only its Y replaced, and a miss creates a point of pointType, or DefaultPointType,
        /// and adds it. Either way the point stays in edit mode as _dragPoint, and the series is
        /// kept for EndEdit on release.
        /// </summary>
        protected virtual DataPoint AddOrSetPoint(Point position, IEditableDataSerie dataSerie = null, object pointType = null)
        {
            if (dataSerie == null)
            {
                dataSerie = FirstSelectedAndEditableSerie as IEditableDataSerie;
            }

            if (dataSerie != null)
            {
                _lastModifiedSerie = dataSerie;
                var windowPosition = Mouse.GetPosition(MainDataSeriesPresenter);
                var rect = new Rect(position.X, double.MinValue, 0, double.MaxValue);

                var point = dataSerie.FindDataPoint(position, rect, windowPosition);
                if (point == null)
                {
                    _dragPoint = new DataPoint(position) { Type = pointType ?? DefaultPointType };
                    _dragPoint.BeginEdit();
                    // Subclasses may swap the point through the ref parameter; the reference left
                    // in _dragPoint is the one added and returned.
                    OnCoercePointBeforeAdding(ref _dragPoint);
                    dataSerie.Add(_dragPoint);
                }
                else
                {
                    _dragPoint = point;
                    _dragPoint.BeginEdit();
                    OnCoercePointBeforeAdding(ref _dragPoint);
                    // Y is written after the coercion hook, so the click's Y overrides any Y the
                    // hook set, while X keeps its value.
                    _dragPoint.YInternal = position.Y;
                }

                // Whether add and remove are possible depends on the points, so the menu commands
                // are queried again.
                RaiseCanExecutePointCommands();

                OnAfterAddOrSetPoint(dataSerie, _dragPoint);
                return _dragPoint;
            }
            return null;
        }

        /// <summary>
        /// Hook called before a new point is added or an existing one is edited; the point is
        /// already in edit mode.
        /// </summary>
        protected virtual void OnCoercePointBeforeAdding(ref DataPoint point)
        {
        }

        /// <summary>
        /// Hook called after each click and each drag step, with the current point.
        /// </summary>
        protected virtual void OnAfterAddOrSetPoint(IEditableDataSerie dataSerie, DataPoint point)
        {
        }

        /// <summary>
        /// Adding is offered only when the context menu did not open over an existing point.
        /// OnContextMenuOpening first sets a placeholder point, so this returns false until the
        /// real lookup finishes.
        /// </summary>
        protected virtual bool CanAddPoint(object argument)
        {
            return ContextPoint == null;
        }

        /// <summary>
        /// Adds at ContextPos, the data value captured when the menu opened, into
        /// ContextMenuDataSerie. A null series falls back inside AddOrSetPoint.
        /// </summary>
        protected void AddPoint(object argument)
        {
            if (!CanAddPoint(argument))
            {
                return;
            }

            AddOrSetPoint(ContextPos, ContextMenuDataSerie as IEditableDataSerie);
        }

        protected void Notify(string propertyName)
        {
            PropertyChanged.Notify(this, propertyName);
        }

        /// <summary>
        /// Makes the add, remove-all and remove commands query their CanExecute state again.
        /// </summary>
        protected void RaiseCanExecutePointCommands()
        {
            _contextMenuAddPointCommand.RaiseCanExecuteChanged();
            _contextMenuRemoveAllPointsCommand.RaiseCanExecuteChanged();
            _contextMenuRemovePointCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Called with EventArgs.Empty after each series collection change, and whenever a series
        /// raises Selected or Unselected. It does nothing here.
        /// </summary>
        protected virtual void OnSelectedDataSerieChanged(EventArgs e)
        {
        }

        /// <summary>
        /// Presenter bounds grown by 5 units on every side, so clicks just past the edge still
        /// count. Example: a 400x300 presenter gives Rect(-5, -5, 410, 310). Without a presenter,
        /// the empty rect at the origin contains only the point (0, 0).
        /// </summary>
        protected Rect ExtendedMainDataPresenterArea
        {
            get
            {
                if (MainDataSeriesPresenter != null)
                {
                    var rect = new Rect(0, 0, MainDataSeriesPresenter.ActualWidth, MainDataSeriesPresenter.ActualHeight);
                    rect.Inflate(5, 5);
                    return rect;
                }

                return new Rect(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Looks the name up in the applied template, so Template must be set. Returns null when
        /// the name is missing or the element has another type.
        /// </summary>
        protected T GetTemplateChild<T>(string childName) where T : DependencyObject
        {
            return Template.FindName(childName, this) as T;
        }

        protected void RegisterAnnotationPresenter(AnnotationsPresenter presenter)
        {
            if (presenter != null)
            {
                _annotationsPresenters.Add(presenter);
            }
        }

        protected void RegisterAdornerPresenter(AdornerPresenter presenter)
        {
            if (presenter != null)
            {
                _adornerPresenters.Add(presenter);
            }
        }

        #endregion

        #region private

        /// <summary>
        /// Cancels the menu when there is no target series, the mouse is outside the data
        /// presenter, or the control is read-only. Otherwise it records the data value under the
        /// cursor, snapped if the series snaps, and the point found within the hit test tolerance.
        /// It then refreshes the commands.
        /// </summary>
        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            // Placeholder set first so that, however the method exits, CanAddPoint sees a non-null
            // value until the lookup below replaces it with a found point or null.
            ContextPoint = new DataPoint();
            var dataSerie = ContextMenuDataSerie;
            if (dataSerie == null || !MainDataSeriesPresenter.IsMouseOver || IsReadOnly)
            {
                e.Handled = true;
                return;
            }

            ContextPos = GetValueAtMousePos(dataSerie.IsSnapToGrid);
            var dataArea = GetHitTestArea(ContextPos);
            var windowPosition = Mouse.GetPosition(MainDataSeriesPresenter);

            ContextPoint = dataSerie.FindDataPoint(ContextPos, dataArea, windowPosition);

            RaiseCanExecutePointCommands();

            base.OnContextMenuOpening(e);
        }

        /// <summary>
        /// Builds the search area in data units from a tolerance in screen units: the value is
        /// converted to a position, moved by the tolerance each way, and converted back. Example:
        /// with tolerance 10 and a value at position (100, 50), the rect covers positions 90 to 110
        /// and 40 to 60. Rect(Point, Point) orders the corners, so an axis that grows downward
        /// still gives a valid rect.
        /// </summary>
        protected Rect GetHitTestArea(Point dataValue)
        {
            Point windowValue = new Point(XAxis.GetPositionByValue(dataValue.X), YAxis.GetPositionByValue(dataValue.Y));
            return new Rect(new Point(XAxis.GetValueByPosition(windowValue.X - _hitTestTolerance), YAxis.GetValueByPosition(windowValue.Y - _hitTestTolerance)), new Point(XAxis.GetValueByPosition(windowValue.X + _hitTestTolerance), YAxis.GetValueByPosition(windowValue.Y + _hitTestTolerance)));
        }

        /// <summary>
        /// Series targeted by the context menu commands; subclasses may override it to pick another
        /// series.
        /// </summary>
        protected virtual DataSerie ContextMenuDataSerie
        {
            get { return FirstSelectedAndEditableSerie; }
        }

        protected virtual void OnSideChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs after a removal. It executes ClearCommand when this series has at most one point
        /// left and no other editable series has data. The cast in IsDataSerieContainingLastPoint
        /// requires a LineDataSerie.
        /// </summary>
        protected virtual void OnRemovePoint(IEditableDataSerie dataSerie)
        {
            var otherDataSeries = DataSeries.Where(serie => serie != dataSerie && serie.IsEditable);
            if (IsDataSerieContainingLastPoint((DataSerie)dataSerie, otherDataSeries) && ClearCommand != null)
            {
                ClearCommand.Execute(null);
            }
        }

        protected bool IsDataSerieContainingLastPoint(DataSerie dataSerie, IEnumerable<DataSerie> otherDataSeries)
        {
            // Example: a series that had two points and lost one has a Count of 1, so if every
            // other editable series is empty the result is true.
            return ((LineDataSerie)dataSerie).DataPoints.Count <= 1 && !otherDataSeries.Any(serie => serie.HasData);
        }

        /// <summary>
        /// Hook called after the context series was cleared; it does nothing here.
        /// </summary>
        protected virtual void OnRemoveAllPoints(IEditableDataSerie dataSerie)
        {
        }

        #endregion

        #region methods helping in the interaction of the logical layout

        private Size CoerceSizeToMeetAspectRatio(Size size)
        {
            Size newSize = new Size(size.Width, size.Height);
            var max = MaxAspectRatio;
            // The ratio is width divided by height; a MaxAspectRatio of 0 sets no upper limit.
            // Example: max 2.0, size 800x300 gives 2.67 > 2.0, so width becomes 300 * 2.0 = 600.
            if (max > 0 && newSize.Width / newSize.Height > max)
            {
                newSize.Width = newSize.Height * max;
            }
            else
            {
                // Reached only when the max limit did not apply. Example: with min 1.0, size
                // 300x600 has ratio 0.5 < 1.0, so the height becomes 300 / 1.0 = 300. A min of 0
                // never applies to positive sizes.
                var min = MinAspectRatio;
                if (newSize.Width / newSize.Height < min)
                {
                    newSize.Height = newSize.Width / min;
                }
            }

            return newSize;
        }

        /// <summary>
        /// Copies DataSeries into DataSeriesView. If DataSeriesView is bound, it also writes the
        /// value back to the binding source, so the bound object receives the control's collection.
        /// </summary>
        private void OnGraphControlLoaded(object sender, RoutedEventArgs e)
        {
            DataSeriesView = DataSeries;
            var expression = BindingOperations.GetBindingExpression(this, DataSeriesViewProperty);
            if (expression != null)
            {
                expression.UpdateSource();
            }
        }

        /// <summary>
        ///     snaps a point to the grid lines
        /// </summary>
        /// <param name="point"> the point to snap </param>
        /// <returns> the point on the grid </returns>
        protected Point SnapToGrid(Point point)
        {
            return new Point(XAxis.SnapToGrid(point.X), YAxis.SnapToGrid(point.Y));
        }

        /// <summary>
        /// An axis change moves every mapping between data and position, so grid lines,
        /// annotations, series and adorners all repaint.
        /// </summary>
        private void OnAxisChanged(object sender, RoutedEventArgs e)
        {
            InvalidateGridLinesPresenter();
            InvalidateAnnotationsPresenters();
            InvalidateDataSeriesPresenters();
        }

        /// <summary>
        /// Handles both real collection changes and the replays from DataSeriesPropertyChanged.
        /// Removed series leave the logical tree and lose their selection handlers before added
        /// series are attached. The legend is then rebuilt, the selection hook runs and the plot
        /// refreshes. Items that are not DataSerie are skipped.
        /// </summary>
        private void DataSeriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (object item in e.OldItems)
                {
                    var dataSerie = item as DataSerie;
                    if (dataSerie != null)
                    {
                        RemoveLogicalChild(dataSerie);
                        dataSerie.Selected -= DataSerieSelectionChanged;
                        dataSerie.Unselected -= DataSerieSelectionChanged;
                    }
                }
            }

            if (e.NewItems != null)
            {
                foreach (object item in e.NewItems)
                {
                    var dataSerie = item as DataSerie;
                    if (dataSerie != null)
                    {
                        AddLogicalChild(dataSerie);
                        dataSerie.Selected += DataSerieSelectionChanged;
                        dataSerie.Unselected += DataSerieSelectionChanged;
                    }
                }
            }

            UpdateLegendDataSeries();

            OnSelectedDataSerieChanged(EventArgs.Empty);
            OnDataChanged();
        }

        /// <summary>
        /// Forwards a series' Selected or Unselected event to the overridable hook.
        /// </summary>
        private void DataSerieSelectionChanged(object sender, EventArgs e)
        {
            OnSelectedDataSerieChanged(e);
        }

        /// <summary>
        /// New annotations receive this control as their GraphControl. The binding target is then
        /// read again from its source, and PropertyChanged is raised for Annotations.
        /// </summary>
        private void AnnotationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (object item in e.NewItems)
                {
                    var annotation = item as Annotation;
                    if (annotation != null)
                    {
                        annotation.GraphControl = this;
                    }
                }
            }

            BindingExpression expression = BindingOperations.GetBindingExpression(this, AnnotationsProperty);
            if (expression != null)
            {
                expression.UpdateTarget();
            }
            Notify("Annotations");
        }

        /// <summary>
        /// Gives editable series single selection. Each editable series selected in the legend
        /// clears IsSelected on all series and then sets its own, so with several, the last one in
        /// DataSeries order stays selected. Non-editable legend selections change nothing.
        /// </summary>
        private void OnLegendSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = sender as ListBox;
            if (listBox == null)
            {
                return;
            }

            foreach (DataSerie dataSerie in DataSeriesOrEmpty)
            {
                if (!listBox.SelectedItems.Contains(dataSerie) || !dataSerie.IsEditable)
                {
                    continue;
                }

                foreach (DataSerie serie in DataSeries)
                {
                    serie.IsSelected = false;
                }
                dataSerie.IsSelected = true;
            }
        }

        /// <summary>
        /// Lets the automatic tooltip open only when it has content; UpdateToolTip sets the content
        /// and opens it itself.
        /// </summary>
        private void OnToolTipOpening(object sender, ToolTipEventArgs e)
        {
            e.Handled = _toolTip.Content == null;
        }

        /// <summary>
        /// Acts only when the mouse leaves: the tooltip is hidden and, if hover highlighting is on,
        /// every series loses IsMouseOver.
        /// </summary>
        private void OnIsMouseOverChanged(object sender, EventArgs e)
        {
            if (IsMouseOver)
            {
                return;
            }

            HideToolTip();

            if (!IsHighlightSeriesOnMouseOver)
            {
                return;
            }
            //unhighlight all series (since they are all checked for highlights, when the mouse moves over the control, this code
            //doesn't have to be unhighlighted visual parts of the control.
            foreach (DataSerie dataSerie in DataSeriesOrEmpty)
            {
                if (dataSerie.IsMouseOver)
                {
                    dataSerie.IsMouseOver = false;
                }
            }
        }

        /// <summary>
        /// Ignores presses outside the extended data area. Inside, the event is handled, the
        /// control takes focus and captures the mouse so the release arrives here. An editable
        /// target series then gets a point added or picked at the mouse value for dragging.
        /// </summary>
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!ExtendedMainDataPresenterArea.Contains(e.GetPosition(MainDataSeriesPresenter)))
            {
                return;
            }

            e.Handled = true;

            Focus();
            CaptureMouse();

            DataSerie dataSerie = FirstSelectedAndEditableSerie;
            if (dataSerie != null)
            {
                // When the series is an IEditableDataSerie, AddOrSetPoint records it in
                // _lastModifiedSerie, whose EndEdit runs on release.
                dataSerie.BeginEdit();
                var value = GetValueAtMousePos(dataSerie.IsSnapToGrid);
                AddOrSetPoint(value);
            }
        }

        /// <summary>
        /// Ends the drag: releases capture and ends editing on the dragged point and the series. If
        /// the button is released inside the data area, series and point selection are then applied
        /// at the mouse.
        /// </summary>
        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
            }

            if (_dragPoint != null)
            {
                _dragPoint.EndEdit();
                _dragPoint = null;
            }
            if (_lastModifiedSerie != null)
            {
                _lastModifiedSerie.EndEdit();
                _lastModifiedSerie = null;
            }

            if (ExtendedMainDataPresenterArea.Contains(e.GetPosition(MainDataSeriesPresenter)))
            {
                SelectCurrentDataSerie();
            }
        }

        /// <summary>
        /// Visits every hit-test-visible series that contains the mouse, so with overlapping series
        /// the last one in collection order ends up as SelectedDataSerie. Point selection runs for
        /// each of them.
        /// </summary>
        private void SelectCurrentDataSerie()
        {
            Point mousePosition = Mouse.GetPosition(MainDataSeriesPresenter);
            foreach (DataSerie dataSerie in DataSeriesOrEmpty)
            {
                if (dataSerie.IsHitTestVisible && dataSerie.Contains(mousePosition))
                {
                    if (AllowDataSerieSelection)
                    {
                        SelectedDataSerie = dataSerie;
                    }
                    if (AllowDataPointSelection)
                    {
                        SelectCurrentDataPoint(dataSerie);
                    }
                }
            }
        }

        private void SelectCurrentDataPoint(DataSerie selectedDataSerie)
        {
            // Overwrites ContextPos with the value under the mouse, snapped by the series, and
            // searches within the hit test tolerance.
            ContextPos = GetValueAtMousePos(selectedDataSerie.IsSnapToGrid);
            var dataArea = GetHitTestArea(ContextPos);
            Point windowPosition = Mouse.GetPosition(MainDataSeriesPresenter);

            DataPoint selectedDataPoint = selectedDataSerie.FindDataPoint(ContextPos, dataArea, windowPosition);


            if (selectedDataPoint != null && AllowDataPointSelection)
            {
                SelectedDataPoint = selectedDataPoint;
            }
        }

        /// <summary>
        /// Runs on every move. Tooltip and hover highlight update first; then, only when an
        /// editable target series exists, the cursor is set and the dragged point moves. The hover
        /// value snaps according to the first selected series, and the edit value is recomputed
        /// with the editable series' own snapping.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            var firstSelectedSerie = FirstSelectedSerie;
            var snapToGrid = firstSelectedSerie != null && firstSelectedSerie.IsSnapToGrid;
            Point snappedDataValue = GetValueAtMousePos(snapToGrid);

            UpdateToolTip(snappedDataValue);
            UpdateHighlightedSeries(snappedDataValue);

            var dataSerie = FirstSelectedAndEditableSerie as IEditableDataSerie;
            if (dataSerie == null)
            {
                return;
            }

            snappedDataValue = GetValueAtMousePos(dataSerie.IsSnapToGrid);
            Rect dataArea = GetHitTestArea(snappedDataValue);
            var lineArea = new Rect(snappedDataValue.X, double.MinValue, 0, double.MaxValue);
            Point windowPosition = Mouse.GetPosition(MainDataSeriesPresenter);
            // dataPoint is any point within the hit tolerance and decides the cursor.
            // lineDataPoint is a point found in a zero-width strip at the mouse X, and it blocks
            // moving X onto an occupied X.
            DataPoint dataPoint = dataSerie.FindDataPoint(snappedDataValue, dataArea, windowPosition);
            DataPoint lineDataPoint = dataSerie.FindDataPoint(snappedDataValue, lineArea, windowPosition);

            if (MainDataSeriesPresenter != null)
            {
                // Cursor choice: an arrow outside the data area, a cross where a click would add a
                // point, and four-way arrows over an existing point or while dragging.
                if (!ExtendedMainDataPresenterArea.Contains(windowPosition))
                {
                    Cursor = Cursors.Arrow;
                }
                else if (dataPoint == null && _dragPoint == null)
                {
                    Cursor = Cursors.Cross;
                }
                else
                {
                    Cursor = Cursors.SizeAll;
                }

                MainDataSeriesPresenter.Cursor = Cursor;
            }

            // Without the left button pressed or a drag in progress, any remaining drag point
            // leaves edit mode and is dropped.
            if (e.LeftButton != MouseButtonState.Pressed || _dragPoint == null)
            {
                if (_dragPoint != null)
                {
                    _dragPoint.EndEdit();
                }
                _dragPoint = null;
                return;
            }

            // Neighbour search: the left area spans from XAxis.Min to one X unit before the point,
            // and the right area from one X unit after it to XAxis.Max, at any Y.
            Point minDataValue = new Point(XAxis.Min, double.MinValue);
            var rectLeft = new Rect(minDataValue, new Point(_dragPoint.XInternal - 1, double.MaxValue));

            var rectRight = new Rect(new Point(_dragPoint.XInternal + 1, double.MinValue), new Point(XAxis.Max, double.MaxValue));
            var leftDataPoint = dataSerie.FindDataPoint((Point)_dragPoint, rectLeft, windowPosition);
            var rightDataPoint = dataSerie.FindDataPoint((Point)_dragPoint, rectRight, windowPosition);

            // X moves only if no point sits at the new X and the new X stays strictly between the
            // left and right neighbours. Example: with neighbours at 2 and 6 and the point at 4,
            // moving to 5 sets X to 5, while moving to 7 keeps X at 4. Y always follows the mouse.
            if (lineDataPoint == null)
            {
                if (leftDataPoint == null || leftDataPoint.XInternal < snappedDataValue.X)
                {
                    if (rightDataPoint == null || rightDataPoint.XInternal > snappedDataValue.X)
                    {
                        _dragPoint.XInternal = snappedDataValue.X;
                    }
                }
            }
            _dragPoint.YInternal = snappedDataValue.Y;

            // The same hook as after a click, so subclasses see every drag step.
            OnAfterAddOrSetPoint(dataSerie, _dragPoint);
        }

        /// <summary>
        /// Starts from the formatted mouse value and the IsShowTooltip flag, then adds each series'
        /// tooltip extension. Every qualifying series under the mouse may replace the text, and
        /// later series win. Outside the data area the tooltip hides unless the X axis is discrete.
        /// </summary>
        private void UpdateToolTip(Point snappedDataValue)
        {
            if (_dataSeriesPresenters == null)
            {
                return;
            }
            if (!ExtendedMainDataPresenterArea.Contains(Mouse.GetPosition(MainDataSeriesPresenter)) && XAxis.AxisType != AxisType.Discrete)
            {
                HideToolTip();
                return;
            }

            Point mouseWindowPosition = Mouse.GetPosition(MainDataSeriesPresenter);
            // The base text always snaps, whatever snapping was used for the value passed in.
            string toolTipText = FormatTooltipText(string.Empty, null, GetValueAtMousePos(true));
            bool showToolTipp = IsShowTooltip;
            string tooltipExtension = string.Empty;
            foreach (DataSerie dataSerie in DataSeriesOrEmpty)
            {
                // Extensions come from every series, even those not under the mouse; a null
                // extension adds nothing.
                tooltipExtension += dataSerie.GetTooltipExtension(mouseWindowPosition) ?? string.Empty;
                if (dataSerie.IsHitTestVisible && dataSerie.Visibility == Visibility.Visible && dataSerie.Contains(mouseWindowPosition) && ShowToolTipp)
                {
                    var caption = string.IsNullOrEmpty(dataSerie.Caption) ? string.Empty : dataSerie.Caption;
                    DataPoint dataPoint = dataSerie.FindDataPoint(snappedDataValue,
                                                                  GetHitTestArea(snappedDataValue),
                                                                  mouseWindowPosition);
                    // Priority for each series: its own ToolTip as text, then the point's ToolTip
                    // object used directly as content, then the point's ToolTipText, then the
                    // point's formatted values, then, on a non-discrete X axis, the formatted
                    // mouse value.
                    if (dataSerie.ToolTip != null)
                    {
                        toolTipText = dataSerie.ToolTip.ToString();
                        showToolTipp = true;
                    }
                    else if (dataPoint != null && dataPoint.ToolTip != null)
                    {
                        // The text is cleared so the object content set next survives below. If an
                        // extension string is present, the extension replaces that object.
                        toolTipText = null;
                        _toolTip.Content = dataPoint.ToolTip;
                        showToolTipp = true;
                    }
                    else if (dataPoint != null && !string.IsNullOrEmpty(dataPoint.ToolTipText))
                    {
                        toolTipText = dataPoint.ToolTipText;
                        showToolTipp = true;
                    }
                    else if (dataPoint != null)
                    {
                        toolTipText = FormatTooltipText(caption, dataSerie, (Point)dataPoint);
                        showToolTipp = true;
                    }
                    else if (XAxis.AxisType != AxisType.Discrete)
                    {
                        toolTipText = FormatTooltipText(caption, dataSerie, snappedDataValue);
                        showToolTipp = true;
                    }
                }
            }

            // Shown when any branch set the flag or an extension exists. The content is the text
            // plus the extensions, or the existing content when both are empty.
            if (showToolTipp || tooltipExtension.Length > 0)
            {
                var content = _toolTip.Content;
                if (!string.IsNullOrEmpty(toolTipText) || !string.IsNullOrEmpty(tooltipExtension))
                {
                    content = toolTipText + tooltipExtension;
                }
                ShowToolTip(content, mouseWindowPosition);
            }
            else
            {
                HideToolTip();
            }
        }

        /// <summary>
        /// Offsets are relative to MainDataSeriesPresenter because OnApplyTemplate set Relative
        /// placement.
        /// </summary>
        private void ShowToolTip(object content, Point position)
        {
            _toolTip.Visibility = Visibility.Visible;
            _toolTip.Content = content;
            _toolTip.VerticalOffset = position.Y + _tooltipOffset;
            _toolTip.HorizontalOffset = position.X + _tooltipOffset;
            _toolTip.IsOpen = true;
        }

        /// <summary>
        /// Formats X and Y through each axis's CustomFormatter if it is set, or else with the
        /// axis's Format string and Unit in the current culture. Example: with formats F0 and F1
        /// and units s and V, the value (2, 0.5) gives "2s, 0.5V", and with prefix A it gives "A
        /// (2s, 0.5V)". The decimal separator follows the culture.
        /// </summary>
        private string FormatTooltipText(string prefix, DataSerie dataSerie, Point dataValue)
        {
            var suffix = string.Empty;
            string yValue;
            if (YAxis.CustomFormatter != null)
            {
                yValue = YAxis.CustomFormatter.FormatLabel(dataValue.Y, YAxis.Format, YAxis.Unit, Thread.CurrentThread.CurrentCulture);
            }
            else
            {
                yValue = dataValue.Y.ToString(YAxis.Format, Thread.CurrentThread.CurrentCulture) + YAxis.Unit;
            }

            string xValue;
            if (XAxis.CustomFormatter != null)
            {
                xValue = XAxis.CustomFormatter.FormatLabel(dataValue.X, XAxis.Format, XAxis.Unit, Thread.CurrentThread.CurrentCulture);
            }
            else
            {
                xValue = dataValue.X.ToString(XAxis.Format, Thread.CurrentThread.CurrentCulture) + XAxis.Unit;
            }

            if (string.IsNullOrEmpty(prefix))
            {
                return suffix + xValue + ", " + yValue;
            }
            return prefix + " (" + suffix + xValue + ", " + yValue + ")";
        }

        /// <summary>
        /// Only series that are non-editable, highlightable, hit-test-visible and under the mouse
        /// qualify; every other series loses its hover state and highlighted point. The last
        /// qualifying series in collection order is highlighted, together with the point within
        /// tolerance of the mouse value, or with null when there is none.
        /// </summary>
        private void UpdateHighlightedSeries(Point snappedDataValue)
        {
            if (!IsHighlightSeriesOnMouseOver)
            {
                return;
            }
            DataSerie hightlightedSerie = null;
            Point mousePosition = Mouse.GetPosition(MainDataSeriesPresenter);
            foreach (DataSerie dataSerie in DataSeriesOrEmpty)
            {
                if (dataSerie.IsHitTestVisible && dataSerie.Contains(mousePosition) && dataSerie.IsHighlightable && !dataSerie.IsEditable)
                {
                    hightlightedSerie = dataSerie;
                }
                else
                {
                    dataSerie.IsMouseOver = false;
                    dataSerie.HighlightDataPoint(null);
                }
            }
            if (hightlightedSerie != null)
            {
                var dataPoint = hightlightedSerie.FindDataPoint(snappedDataValue, GetHitTestArea(snappedDataValue), mousePosition);
                hightlightedSerie.IsMouseOver = true;
                hightlightedSerie.HighlightDataPoint(dataPoint);
            }
        }

        /// <summary>
        /// Removes ContextPoint, captured when the menu opened, from the context series, then lets
        /// OnRemovePoint decide whether to run ClearCommand.
        /// </summary>
        private void RemovePoint(object argument)
        {
            if (!CanRemovePoint(argument))
            {
                return;
            }

            var editableSerie = ContextMenuDataSerie as IEditableDataSerie;
            if (editableSerie == null)
            {
                return;
            }

            editableSerie.Remove(ContextPoint);

            OnRemovePoint(editableSerie);

            RaiseCanExecutePointCommands();
        }

        private bool CanRemovePoint(object argument)
        {
            return ContextPoint != null;
        }

        /// <summary>
        /// Clears the context series, calls the subclass hook, and refreshes the commands because
        /// removal is no longer available.
        /// </summary>
        private void RemoveAllPoints(object argument)
        {
            if (!CanRemoveAllPoints(argument))
            {
                return;
            }

            var editableSerie = ContextMenuDataSerie as IEditableDataSerie;
            if (editableSerie == null)
            {
                return;
            }

            editableSerie.Clear();
            OnRemoveAllPoints(editableSerie);
            RaiseCanExecutePointCommands();
        }

        /// <summary>
        /// Offered only when the context series is editable and has data.
        /// </summary>
        private bool CanRemoveAllPoints(object argument)
        {
            var editableSerie = ContextMenuDataSerie as IEditableDataSerie;
            return editableSerie != null && editableSerie.HasData;
        }

        private void OnIsVisibleChanged(object sender, EventArgs e)
        {
            if (IsVisible)
            {
                return;
            }
            HideToolTip();
        }

        /// <summary>
        /// Hides, empties and closes the tooltip. The empty content also makes OnToolTipOpening
        /// block automatic reopening.
        /// </summary>
        private void HideToolTip()
        {
            _toolTip.Visibility = Visibility.Hidden;
            _toolTip.Content = null;
            _toolTip.IsOpen = false;
        }

        /// <summary>
        /// Rebuilds the legend list in DataSeries order from series shown in the legend that have
        /// data; an empty or null DataSeries gives an empty legend. The null check covers the call
        /// made while the constructor assigns DataSeries, before the view exists.
        /// </summary>
        private void UpdateLegendDataSeries()
        {
            if (_legendDataSeriesCollectionView == null)
            {
                return;
            }
            _legendDataSeries.Clear();
            DataSeriesOrEmpty.Where(t => t.IsShowInLegend && t.HasData).Foreach(t => _legendDataSeries.Add(t));

            _legendDataSeriesCollectionView.Refresh();
        }

        #endregion
    }
}
