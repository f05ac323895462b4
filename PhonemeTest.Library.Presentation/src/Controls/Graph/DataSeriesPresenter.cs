namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    using System;
    using System.Linq;

    using System.Windows;
    using System.Windows.Media;
    using Norlebex.PhonemeTest.Library.Presentation.Threading;

    /// <summary>
    /// The visual tool that is used to plot a <see cref="DataSerie"/>.
    /// </summary>
    public class DataSeriesPresenter : PresenterBase, IWeakDispatcherTimerCallbackHandler
    {
        private readonly WeakDispatcherTimerContext _animationCallbackContext;

        private bool _renderSizeChanged;

        /// <summary>
        /// Identifies the <see cref="Layer"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LayerProperty = DependencyProperty.Register(
            "Layer",
            typeof(DataSeriesLayer),
            typeof(DataSeriesPresenter),
            new FrameworkPropertyMetadata(DataSeriesLayer.DataSeries,
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// One static timer ticks every 20 ms for all presenters; each presenter registers a
        /// callback through a weak context.
        /// </summary>
        private static readonly WeakDispatcherTimer AnimationTimer =
        new WeakDispatcherTimer(TimeSpan.FromMilliseconds(20));

        /// <summary>
        /// Gets or sets the layer where the data serie should be plotted on.
        /// </summary> 
        public DataSeriesLayer Layer
        {
            get { return (DataSeriesLayer)this.GetValue(LayerProperty); }
            set { this.SetValue(LayerProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSeriesPresenter"/>
        /// class.
        /// </summary>
        public DataSeriesPresenter()
        {
            this._animationCallbackContext = AnimationTimer.RegisterCallback(this);

            // we must not get the focus!
            this.Focusable = false;
        }

        void UpdateHighlighting()
        {
            // Cleared first and set again only while some opacity still has to step, so ticking
            // stops once every series has reached its target.
            this._animationCallbackContext.IsCallbackExecutionRequired = false;
            // Dimming applies only while at least one visible series is highlighted or under the
            // mouse.
            bool highlightEffect = this.GraphControl.DataSeries.Any(s => 
                s.Visibility == Visibility.Visible &&
                (s.IsHighlighted || s.IsMouseOver));

            foreach (DataSerie serie in this.GraphControl.DataSeries)
            {
                if (serie.Visibility == Visibility.Visible &&
                    serie.Layer == this.Layer)
                {
                    // Highlightable series that are neither highlighted nor hovered fade to 0.2;
                    // all others go to full opacity.
                    double opacity = highlightEffect && serie.IsHighlightable && 
                                     !serie.IsHighlighted && !serie.IsMouseOver ? 0.2 : 1.0;

                    // Opacity moves 0.2 per tick toward its target and snaps to it once within 0.2, so a
                    // full fade takes about four ticks, near 80 ms.
                    if (serie.OpacityResolved - opacity > 0.2)
                    {
                        serie.OpacityResolved -= 0.2;
                        this._animationCallbackContext.IsCallbackExecutionRequired = true;
                    }
                    else if (opacity - serie.OpacityResolved > 0.2)
                    {
                        serie.OpacityResolved += 0.2;
                        this._animationCallbackContext.IsCallbackExecutionRequired = true;
                    }
                    else
                    {
                        serie.OpacityResolved = opacity;
                    }
                }
            }

            this.InvalidateVisual();
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever the effective value of any dependency property on this <see cref="T:System.Windows.FrameworkElement"/> has been updated. The specific dependency property that changed is reported in the event data.
        /// </summary>
        /// <param name="sizeInfo">Details about the old and new size.</param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            this._renderSizeChanged = true;   
        }

        /// <summary>
        /// When overridden in a derived class, positions child elements and determines a size for a <see cref="T:System.Windows.FrameworkElement"/> derived class.
        /// </summary>
        /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        /// <returns>
        /// The actual size that is used after the element is arranged in layout.
        /// </returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            this._renderSizeChanged = true;
            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// When overridden in a derived class, participates in rendering operations that are directed by the layout system. The rendering instructions for this element are not used directly when this method is invoked, and are instead preserved for later asynchronous use by layout and drawing.
        /// </summary>
        /// <param name="drawingContext">The drawing instructions for a specific element. This context is provided to the layout system.</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            GraphControl graphControl = this.GraphControl;

            if (graphControl == null)
            {
                return;
            }
            Rect area = new Rect(0d, 0d, 
                this.ActualWidth, 
                this.ActualHeight);
            // A transparent fill over the whole area makes the presenter hit-testable everywhere,
            // not only where series are drawn.
            drawingContext.DrawRectangle(Brushes.Transparent, null, area);

            // The list index is the tie-breaker, so series with equal ZIndex keep their collection
            // order (orderby is stable as well).
            var naturalOrdner = new System.Collections.Generic.Dictionary<DataSerie, int>();
            var data = graphControl.DataSeries;
            for (int i=0; i < data.Count; i++)
            {
                naturalOrdner.Add(data[i], i);
            }

            var dataSeriesOrdered = 
                from t in graphControl.DataSeries
                orderby t.ZIndex, naturalOrdner[t]
                select t;

            foreach (DataSerie serie in dataSeriesOrdered)
            {
                if (serie.Visibility == Visibility.Visible &&
                    serie.Layer == this.Layer)
                {
                    // first we push our opacity
                    drawingContext.PushOpacity(serie.Opacity);
                    serie.OnRenderBackground(
                        drawingContext, 
                        graphControl,
                        area);

                    // then we push our highlight opacity
                    drawingContext.PushOpacity(serie.OpacityResolved);
                    serie.OnRender(
                        drawingContext,
                        graphControl,
                        area, this._renderSizeChanged);

                    // this will pop the opacity for hihgliting
                    drawingContext.Pop();

                    // this will pop the opacity for transparency
                    drawingContext.Pop();
                }
            }

            // Reset only after all series have seen the flag, so each of them learns about a size
            // change once.
            this._renderSizeChanged = false;
        }

        internal void HighlightedSerieChanged()
        {
            this.UpdateHighlighting();
        }

        #region Implementation of IWeakDispatcherTimerCallbackHandler

        /// <summary>
        /// Called every time the timer interval has exceeded.
        /// </summary>
        public void OnTick()
        {
            this.UpdateHighlighting();
        }

        #endregion
    }
}
