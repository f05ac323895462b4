/*
 * Extends GraphControl with three fixed line series (default, estimated and measured), each fed by
 * its own collection property and styled by its own Style property. Property-changed callbacks
 * copy each new collection or style onto the matching series. Each series' IsSelected is bound to
 * one of this control's selection flags. The measured series gets extra wiring: a change on it
 * pushes MeasuredData to its binding source, and a collection change that leaves the measured
 * points empty invokes ClearAction.
 */
namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Represents a control that displays data points in frequency / dB values within a cartesian coordinate system with line curves.
    /// </summary>
    public class RealEarMeasurementControl : GraphControl
    {
        /// <summary>
        /// Registered under the name ClearAction, which the CLR property of that name wraps, so
        /// bindings and styles refer to ClearAction rather than to this field's name. It has no
        /// default and no callback, and it is read only when the measured points become empty.
        /// </summary>
        public static readonly DependencyProperty ClearCurveActionProperty = DependencyProperty.Register("ClearAction", typeof(Action), typeof(RealEarMeasurementControl), new FrameworkPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Each data property's callback hands the new collection to its series. As with any
        /// dependency property, the callback runs only when the value itself changes, so adding
        /// points to the same collection does not pass through here. A value that is not an
        /// ObservableCollection&lt;DataPoint&gt; reaches the series as null.
        /// </summary>
        public static readonly DependencyProperty DefaultDataProperty = DependencyProperty.Register("DefaultData", typeof(ObservableCollection<DataPoint>), typeof(RealEarMeasurementControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnDefaultDataCollectionChanged));
        public static readonly DependencyProperty EstimatedDataProperty = DependencyProperty.Register("EstimatedData", typeof(ObservableCollection<DataPoint>), typeof(RealEarMeasurementControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnEstimatedDataCollectionChanged));
        public static readonly DependencyProperty MeasuredDataProperty = DependencyProperty.Register("MeasuredData", typeof(ObservableCollection<DataPoint>), typeof(RealEarMeasurementControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnMeasuredDataCollectionChanged));

        /// <summary>
        /// The style callbacks copy the new Style onto the matching series, and a null value clears
        /// it.
        /// </summary>
        public static readonly DependencyProperty DefaultStyleProperty = DependencyProperty.Register("DefaultStyle", typeof(Style), typeof(RealEarMeasurementControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnDefaultStyleChanged));
        public static readonly DependencyProperty EstimatedStyleProperty = DependencyProperty.Register("EstimatedStyle", typeof(Style), typeof(RealEarMeasurementControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnEstimatedStyleChanged));
        public static readonly DependencyProperty MeasuredStyleProperty = DependencyProperty.Register("MeasuredStyle", typeof(Style), typeof(RealEarMeasurementControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnMeasuredStyleChanged));

        /// <summary>
        /// Selection flags, all false by default; the constructor binds each series' IsSelected to
        /// one of them with this control as the source.
        /// </summary>
        public static readonly DependencyProperty IsDefaultSerieSelectedProperty = DependencyProperty.Register("IsDefaultSerieSelected", typeof(bool), typeof(RealEarMeasurementControl), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty IsEstimatedSerieSelectedProperty = DependencyProperty.Register("IsEstimatedSerieSelected", typeof(bool), typeof(RealEarMeasurementControl), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty IsMeasuredSerieSelectedProperty = DependencyProperty.Register("IsMeasuredSerieSelected", typeof(bool), typeof(RealEarMeasurementControl), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Created once per control; the constructor adds them to DataSeries in the order default,
        /// estimated, measured.
        /// </summary>
        private readonly LineDataSerie _defaultSerie = new LineDataSerie();
        private readonly LineDataSerie _estimatedSerie = new LineDataSerie();
        private readonly LineDataSerie _measuredSerie = new LineDataSerie();

        static RealEarMeasurementControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RealEarMeasurementControl), new FrameworkPropertyMetadata(typeof(RealEarMeasurementControl)));
        }

        /// <summary>
        /// Sets up the three series before any data arrives, so data and style values applied later
        /// reach them through the property callbacks.
        /// </summary>
        public RealEarMeasurementControl()
        {
            _defaultSerie.IsHighlightable = true;
            // Using Source = this ties the series flag to this control's own property rather than
            // to the DataContext.
            _defaultSerie.SetBinding(DataSerie.IsSelectedProperty, new Binding("IsDefaultSerieSelected") { Source = this });

            _estimatedSerie.IsHighlightable = true;
            _estimatedSerie.SetBinding(DataSerie.IsSelectedProperty, new Binding("IsEstimatedSerieSelected") { Source = this });

            _measuredSerie.IsHighlightable = true;
            _measuredSerie.IsSelected = true;

            _measuredSerie.SetBinding(DataSerie.IsSelectedProperty, new Binding("IsMeasuredSerieSelected") { Source = this });
            DataSeries.Add(_defaultSerie);
            DataSeries.Add(_estimatedSerie);
            DataSeries.Add(_measuredSerie);

            // Only the measured series is watched for changes; changes on the other two series are
            // not pushed to any source.
            _measuredSerie.Changed += OnMeasuredSerieChanged;
        }

        public Action ClearAction
        { 
            get { return (Action)GetValue(ClearCurveActionProperty); }
            set { SetValue(ClearCurveActionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the frequency / dB data for the default curve.
        /// </summary>
        [Description("Gets or sets the default data.")]
        public ObservableCollection<DataPoint> DefaultData
        {
            get { return (ObservableCollection<DataPoint>)GetValue(DefaultDataProperty); }
            set { SetValue(DefaultDataProperty, value); }
        }

        /// <summary>
        /// Gets or sets the estimated frequency / dB data.
        /// </summary>
        [Description("Gets or sets the estimated data.")]
        public ObservableCollection<DataPoint> EstimatedData
        {
            get { return (ObservableCollection<DataPoint>)GetValue(EstimatedDataProperty); }
            set { SetValue(EstimatedDataProperty, value); }
        }

        /// <summary>
        /// Gets or sets the measured frequency / dB data.
        /// </summary>
        [Description("Gets or sets the measured data.")]
        public ObservableCollection<DataPoint> MeasuredData
        {
            get { return (ObservableCollection<DataPoint>)GetValue(MeasuredDataProperty); }
            set { SetValue(MeasuredDataProperty, value); }
        }
        /// <summary>
        /// Gets or sets the style of the default data serie.
        /// </summary>
        [Description("Gets or sets the style of the estimated data serie.")]
        public Style DefaultStyle
        {
            get 
            { 
                return (Style)GetValue(DefaultStyleProperty);
            }

            set
            {
                SetValue(DefaultStyleProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the style of the estimated data serie.
        /// </summary>
        [Description("Gets or sets the style of the estimated data serie.")]
        public Style EstimatedStyle
        {
            get 
            { 
                return (Style)GetValue(EstimatedStyleProperty);
            }

            set
            {
                SetValue(EstimatedStyleProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the style of the measured data serie.
        /// </summary>
        [Description("Gets or sets the style of the measured data serie.")]
        public Style MeasuredStyle
        {
            get 
            { 
                return (Style)GetValue(MeasuredStyleProperty);
            }

            set
            {
                SetValue(MeasuredStyleProperty, value);
            }
        }

        public bool IsDefaultSerieSelected 
        { 
            get 
            { 
                return (bool)GetValue(IsDefaultSerieSelectedProperty);
            } 
        
            set
            {
                SetValue(IsDefaultSerieSelectedProperty, value);
            }
        }

        public bool IsEstimatedSerieSelected
        {
            get
            {
                return (bool)GetValue(IsEstimatedSerieSelectedProperty);
            }

            set
            {
                SetValue(IsEstimatedSerieSelectedProperty, value);
            }
        }

        public bool IsMeasuredSerieSelected
        {
            get
            {
                return (bool)GetValue(IsMeasuredSerieSelectedProperty);
            }

            set
            {
                SetValue(IsMeasuredSerieSelectedProperty, value);
            }
        }

        /// <summary>
        /// Runs on every Changed event of the measured series. UpdateSource writes the current
        /// MeasuredData value to the bound source, giving the source a chance to react to the
        /// change. Nothing happens when MeasuredData is not bound or the control is not visible.
        /// </summary>
        private void OnMeasuredSerieChanged(object sender, EventArgs e)
        {
            // trigger changed
            var binding = GetBindingExpression(MeasuredDataProperty);
            if (binding != null && IsVisible)
            {
                binding.UpdateSource();
            }
        }

        private static void OnDefaultDataCollectionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var realEarMeasurementControl = sender as RealEarMeasurementControl;
            if (realEarMeasurementControl != null)
            {
                realEarMeasurementControl._defaultSerie.DataPoints = e.NewValue as ObservableCollection<DataPoint>;
            }
        }

        private static void OnEstimatedDataCollectionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var realEarMeasurementControl = sender as RealEarMeasurementControl;
            if (realEarMeasurementControl != null)
            {
                realEarMeasurementControl._estimatedSerie.DataPoints = e.NewValue as ObservableCollection<DataPoint>;
            }
        }

        /// <summary>
        /// Unlike the other two data callbacks, this one also moves the CollectionChanged
        /// subscription. It unhooks the collection the series currently holds before replacing it,
        /// then hooks the new one, so only the current measured collection can trigger ClearAction
        /// and no collection is hooked twice.
        /// </summary>
        private static void OnMeasuredDataCollectionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var realEarMeasurementControl = sender as RealEarMeasurementControl;
            if (realEarMeasurementControl == null)
            {
                return;
            }

            if (realEarMeasurementControl._measuredSerie.DataPoints != null)
            {
                realEarMeasurementControl._measuredSerie.DataPoints.CollectionChanged -=
                    realEarMeasurementControl.OnMeasuredDataPointsCollectionChanged;
            }

            realEarMeasurementControl._measuredSerie.DataPoints = e.NewValue as ObservableCollection<DataPoint>;

            if (realEarMeasurementControl._measuredSerie.DataPoints != null)
            {
                realEarMeasurementControl._measuredSerie.DataPoints.CollectionChanged +=
                    realEarMeasurementControl.OnMeasuredDataPointsCollectionChanged;
            }
        }

        /// <summary>
        /// Invokes ClearAction after any change that leaves the measured points empty, such as
        /// Clear or removal of the last point. Changes that leave points behind do nothing, and so
        /// does any change while ClearAction is unset.
        /// </summary>
        private void OnMeasuredDataPointsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (ClearAction == null || this._measuredSerie.DataPoints.Count > 0)
            {
                return;
            }

            ClearAction();
        }

        private static void OnDefaultStyleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var realEarMeasurementControl = sender as RealEarMeasurementControl;
            if (realEarMeasurementControl != null)
            {
                realEarMeasurementControl._defaultSerie.Style = e.NewValue as Style;
            }
        }

        private static void OnEstimatedStyleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var realEarMeasurementControl = sender as RealEarMeasurementControl;
            if (realEarMeasurementControl != null)
            {
                realEarMeasurementControl._estimatedSerie.Style = e.NewValue as Style;
            }
        }

        private static void OnMeasuredStyleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var realEarMeasurementControl = sender as RealEarMeasurementControl;
            if (realEarMeasurementControl != null)
            {
                realEarMeasurementControl._measuredSerie.Style = e.NewValue as Style;
            }
        }
    }
}
