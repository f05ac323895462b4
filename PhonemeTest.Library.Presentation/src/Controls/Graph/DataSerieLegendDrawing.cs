namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    using System.ComponentModel;

    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Provides the visual representation of a series of
    /// symbols.
    /// </summary>
    public class DataSerieLegendDrawing : FrameworkElement
    {
        /// <summary>
        /// Identifies the <see cref="Symbol"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SymbolProperty = DependencyProperty.Register(
            "Symbol",
            typeof(Symbol),
            typeof(DataSerieLegendDrawing),
            new FrameworkPropertyMetadata(
                Symbols.Empty,
                FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsMeasure |
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifies the <see cref="Foreground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register(
            "Foreground",
            typeof(Brush),
            typeof(DataSerieLegendDrawing),
            new FrameworkPropertyMetadata(
                             null,
                             FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifies the <see cref="IsOutlined"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsOutlinedProperty = DependencyProperty.Register(
            "IsOutlined",
            typeof(bool),
            typeof(DataSerieLegendDrawing),
            new FrameworkPropertyMetadata(
                true,
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifies the <see cref="StrokeThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
            "StrokeThickness",
            typeof(double),
            typeof(DataSerieLegendDrawing),
            new FrameworkPropertyMetadata(
                1.0,
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifies the <see cref="DashStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DashStyleProperty = DependencyProperty.Register(
            "DashStyle",
            typeof(DashStyle),
            typeof(DataSerieLegendDrawing),
            new FrameworkPropertyMetadata(
                default(DashStyle),
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Gets or sets the symbol that should be represented by this visual.
        /// </summary>
        public Symbol Symbol
        {
            get { return (Symbol)this.GetValue(SymbolProperty); }
            set { this.SetValue(SymbolProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground color of the symbol (fill).
        /// </summary>
        public Brush Foreground
        {
            get { return (Brush)this.GetValue(ForegroundProperty); }
            set { this.SetValue(ForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets if the symbol draws an outline (needed for outlined symbols).
        /// </summary>
        public bool IsOutlined
        {
            get 
            {
                return (bool)this.GetValue(DataSerieLegendDrawing.IsOutlinedProperty);
            }

            set
            {
                this.SetValue(DataSerieLegendDrawing.IsOutlinedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the stroke thickness of the symbol.
        /// </summary>
        public double StrokeThickness
        {
            get
            {
                return (double)this.GetValue(DataSerieLegendDrawing.StrokeThicknessProperty);
            }

            set
            {
                this.SetValue(DataSerieLegendDrawing.StrokeThicknessProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the dash style.
        /// </summary>
        /// <value>The dash style.</value>
        [Category("Brushes")]
        [Description("Gets and sets the dash style of the line")]
        public DashStyle DashStyle
        {
            get
            {
                return (DashStyle)this.GetValue(DataSerieLegendDrawing.DashStyleProperty);
            }

            set
            {
                this.SetValue(DataSerieLegendDrawing.DashStyleProperty, value);
            }
        }

        /// <summary>
        /// The wide white pen draws a halo around the symbol so it stands out from the series line
        /// beneath it.
        /// </summary>
        readonly Pen _outlinePen = new Pen(Brushes.White, 5.0) { EndLineCap = PenLineCap.Round, StartLineCap = PenLineCap.Round };

        /// <summary>
        /// Tries to determine the <see cref="DrawingImage"/> of the legend drawing.
        /// </summary>
        /// <returns>The image of the visual or <c>null</c> if it couldn't be created.</returns>
        internal DrawingImage GetLegendDrawing()
        {
            // A null symbol gives no image, and then measure returns a zero size.
            if (this.Symbol == null)
            {
                return null;
            }

            // image on which we should draw
            var result = new DrawingImage();
            var drawingGroup = new DrawingGroup();
            // Without a stroke on the symbol, a thickness of 2 is used.
            var symbolStillThickness = this.Symbol.Stroke == null ? 2 : this.Symbol.Stroke.Thickness;
            var symbolStillPen = new Pen(this.Foreground, symbolStillThickness);
            symbolStillPen.Freeze();

            var serieStillPen = new Pen(this.Foreground, 
                                        this.StrokeThickness) 
                { DashStyle = this.DashStyle };
            serieStillPen.Freeze();

            // A 30-unit horizontal line centered on the origin stands for the series line behind
            // the symbol.
            var backgroundGeometry = new LineGeometry(
                                            new Point(-15, 0),
                                            new Point(15, 0));
            var backgroundGeometryDrawing = 
                new GeometryDrawing(
                    this.Symbol.Fill,
                    serieStillPen,
                    backgroundGeometry);
            drawingGroup.Children.Add(backgroundGeometryDrawing);

            // The drawing order matters: line first, white outline next, symbol last, so each
            // layer covers the one before it.
            if (this.IsOutlined)
            {
                // if it's outlined, add a symbol outline
                var geometryDrawing =
                    new GeometryDrawing(
                            Brushes.White,
                            this._outlinePen,
                            this.Symbol.Geometry);
                drawingGroup.Children.Add(geometryDrawing);
            }

            // draw the actual symbol
            backgroundGeometryDrawing =
                new GeometryDrawing(
                    this.Symbol.Fill,
                    symbolStillPen,
                    this.Symbol.Geometry);
            drawingGroup.Children.Add(backgroundGeometryDrawing);

            result.Drawing = drawingGroup;
            return result;
        }

        /// <summary>
        /// Called when the element is about to be measured.
        /// </summary>
        /// <param name="availableSize">The size that the parent provides as available area.</param>
        /// <returns>The size of the needed client area.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            DrawingImage legendImage = this.GetLegendDrawing();
            if (legendImage == null)
            {
                return new Size(0.0, 0.0);
            }

            // The size comes from the bounds of the drawing group, including the pen widths.
            return new Size(legendImage.Width, legendImage.Height);
        }

        /// <summary>
        /// When implemented in a derived class, participates in rendering operations that are directed by the layout system. The rendering instructions for this element are not used directly when this method is invoked, and are instead preserved for later asynchronous use by layout and drawing.
        /// </summary>
        /// <param name="drawingContext">The drawing instructions for a specific element. This context is provided to the layout system.</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            DrawingImage image = this.GetLegendDrawing();
            if (image == null)
            {
                return;
            }

            // This builds the image a second time; both builds come from the same property values.
            drawingContext.DrawImage(this.GetLegendDrawing(), new Rect(0.0, 0.0, image.Width, image.Height));
        }
    }
}
