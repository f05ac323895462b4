/*
 * Places content on a graph by data coordinates: DataLeft, DataTop, DataWidth and DataHeight are
 * mapped to pixels through the attached GraphControl's X and Y axes and exposed as the read-only
 * Resolved values. RecalculatePosition does the mapping and reruns whenever a data coordinate, the
 * graph control, Layer, or a layout property such as Width, Padding or alignment changes. Each run
 * ends with notifications for all four Resolved values. Until a graph control with both axes is
 * attached, recalculation returns at once and the Resolved values keep their earlier contents.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    public class Annotation : ContentControl, INotifyPropertyChanged
    {
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Static Fields

        public static readonly DependencyProperty LayerProperty =
            DependencyProperty.Register("Layer", typeof(AnnotationLayer), typeof(Annotation),
                new PropertyMetadata(AnnotationLayer.BehindGridLines, LayerPropertyChanged));

        #endregion

        #region Fields

        /// <summary>
        /// Resolved pixel box, written by RecalculatePosition here and in subclasses; the Resolved
        /// properties only read these back.
        /// </summary>
        protected double _left;
        protected double _top;
        protected double _resolvedWidth;
        protected double _resolvedHeight;
        
        /// <summary>
        /// Position and size in axis data units, set through the Data properties.
        /// </summary>
        private double _dataLeft;
        private double _dataTop;
        private double _dataWidth;
        private double _dataHeight;

        private GraphControl _graphControl;

        #endregion

        #region Constructors


        static Annotation()
        {
            // FrameworkElement defaults to Stretch; forcing Left and Top means the whole-axis
            // stretch branches in RecalculatePosition apply only when Stretch is set explicitly.
            FrameworkElement.HorizontalAlignmentProperty.OverrideMetadata(typeof(Annotation), new FrameworkPropertyMetadata(HorizontalAlignment.Left));
            FrameworkElement.VerticalAlignmentProperty.OverrideMetadata(typeof(Annotation), new FrameworkPropertyMetadata(VerticalAlignment.Top));
        }

        public Annotation()
        {
            // Watches layout-related dependency properties on this instance so that a change to
            // any of them reruns RecalculatePosition, without a callback per property.
            var visibilityChanged = DependencyPropertyDescriptor.FromProperty(VisibilityProperty, typeof(FrameworkElement));
            visibilityChanged.AddValueChanged(this, RecalcPropertyChanged);

            var heightChanged = DependencyPropertyDescriptor.FromProperty(HeightProperty, typeof(FrameworkElement));
            heightChanged.AddValueChanged(this, RecalcPropertyChanged);

            var widthChanged = DependencyPropertyDescriptor.FromProperty(WidthProperty, typeof(FrameworkElement));
            widthChanged.AddValueChanged(this, RecalcPropertyChanged);

            var xAlignment = DependencyPropertyDescriptor.FromProperty(HorizontalAlignmentProperty, typeof(FrameworkElement));
            xAlignment.AddValueChanged(this, RecalcPropertyChanged);

            var yAlignment = DependencyPropertyDescriptor.FromProperty(VerticalAlignmentProperty, typeof(FrameworkElement));
            yAlignment.AddValueChanged(this, RecalcPropertyChanged);

            var padding = DependencyPropertyDescriptor.FromProperty(PaddingProperty, typeof(Control));
            padding.AddValueChanged(this, RecalcPropertyChanged);
        }

        private void RecalcPropertyChanged(object sender, EventArgs e)
        {
            RecalculatePosition();
        }

        #endregion

        #region Properties

        public double DataLeft
        {
            get { return _dataLeft; }
            set
            {
                // Updates the field through the core ChangeAndNotify helper, then remaps so the
                // Resolved values follow; the other three Data setters do the same.
                PropertyChanged.ChangeAndNotify(ref _dataLeft, value, this);
                RecalculatePosition();
            }
        }
        
        public double DataTop
        {
            get { return _dataTop; }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _dataTop, value, this);
                RecalculatePosition();
            }
        }
        
        public double DataWidth
        {
            get { return _dataWidth; }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _dataWidth, value, this);
                RecalculatePosition();
            }
        }
        
        public double DataHeight
        {
            get { return _dataHeight; }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _dataHeight, value, this);
                RecalculatePosition();
            }
        }

        /// <summary>
        /// The calculation does not read Layer, so a layer change mainly produces a fresh round of
        /// Resolved notifications.
        /// </summary>
        private static void LayerPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Annotation)d).RecalculatePosition();
        }

        public AnnotationLayer Layer
        {
            get { return (AnnotationLayer)GetValue(LayerProperty); }
            set { SetValue(LayerProperty, value); }
        }

        public double ResolvedLeft
        {
            get { return _left; }
        }
        
        public double ResolvedTop
        {
            get { return _top; }
        }
        
        public double ResolvedWidth
        {
            get
            {
                return _resolvedWidth; }
        }
        
        public double ResolvedHeight
        {
            get { return _resolvedHeight; }
        }

        public GraphControl GraphControl
        {
            get { return _graphControl; }
            set
            {
                // Assigning the graph control allows the first real mapping, since calls made
                // without one return at the guard.
                _graphControl = value;
                RecalculatePosition();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Example with an axis mapping value v to 2v and padding 1 on every side: DataLeft 10,
        /// DataWidth 5 gives left 2*10+1 = 21, right 2*15-1 = 29, width 8. A zero or negative
        /// DataWidth yields NaN unless HorizontalAlignment is Stretch, which spans the axis from
        /// Min to Max; height follows the same rules on the Y axis.
        /// </summary>
        public virtual void RecalculatePosition()
        {
            if (GraphControl == null || GraphControl.XAxis == null || GraphControl.YAxis == null) return;

            _left = GraphControl.XAxis.GetPositionByValue(DataLeft) + Padding.Left;
            _top = GraphControl.YAxis.GetPositionByValue(DataTop) + Padding.Top;

            var frameworkElement = Content as FrameworkElement;
            // Centering shifts the box left by half the content's measured width so DataLeft marks
            // its middle; ActualWidth is zero before the content is laid out.
            if (frameworkElement != null && HorizontalAlignment == HorizontalAlignment.Center)
                _left -= frameworkElement.ActualWidth / 2;

            var right = GraphControl.XAxis.GetPositionByValue(DataLeft + DataWidth) - Padding.Right;
            var bottom = GraphControl.YAxis.GetPositionByValue(DataTop + DataHeight) - Padding.Bottom;

            if (DataWidth > 0)
            {
                _resolvedWidth = right - _left;
            }
            else if (HorizontalAlignment == HorizontalAlignment.Stretch)
            {
                _left = GraphControl.XAxis.GetPositionByValue(GraphControl.XAxis.Min) + Padding.Left;
                right = GraphControl.XAxis.GetPositionByValue(GraphControl.XAxis.Max) - Padding.Right;
                _resolvedWidth = right - _left;
            }
            else
            {
                _resolvedWidth = double.NaN;
            }

            if (DataHeight > 0)
            {
                // Math.Abs keeps the height non-negative whichever way the Y axis orders pixels;
                // the stretch branch below takes its top from Max and bottom from Min.
                _resolvedHeight = Math.Abs(bottom - _top);
            }
            else if (VerticalAlignment == VerticalAlignment.Stretch)
            {
                _top = GraphControl.YAxis.GetPositionByValue(GraphControl.YAxis.Max) + Padding.Top;
                bottom = GraphControl.YAxis.GetPositionByValue(GraphControl.YAxis.Min) - Padding.Bottom;
                _resolvedHeight = bottom - _top;
            }
            else
            {
                _resolvedHeight = double.NaN;
            }

            NotifyResolveValuesChanged();
        }

        protected void NotifyResolveValuesChanged()
        {
            // The Resolved properties have no setters, so these notifications are the only signal
            // that they changed.
            PropertyChanged.Notify(this, "ResolvedLeft");
            PropertyChanged.Notify(this, "ResolvedTop");
            PropertyChanged.Notify(this, "ResolvedWidth");
            PropertyChanged.Notify(this, "ResolvedHeight");
        }

        #endregion
    }

    #region Collection Class

    /// <summary>
    /// Observable so that adding or removing annotations raises collection change events for
    /// anything bound to it.
    /// </summary>
    public class AnnotationCollection : ObservableCollection<Annotation>
    {
       
    }

    #endregion
}
