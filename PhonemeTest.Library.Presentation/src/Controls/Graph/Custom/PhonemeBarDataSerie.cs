/*
 * Draws phoneme results as vertical bars in a GraphControl. OnRender splits the client width into
 * one equal slot per PhonemeDataPoint. It builds a PhonemeBarDrawingContext for each of the one or
 * two bars in a slot and hands it to DrawBar. DrawBar skips unaccepted bars. For the rest it draws
 * either a filled inaudible bar with an icon, or an audible bar with a target marker at the
 * recognition threshold plus a PhonemeAnnotation added to the control's Annotations. Those
 * annotations are cleared at the start of each render, so they only reflect the last pass. The
 * phoneme label is drawn under every slot, whether or not its bars were drawn.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.Custom
{
    /// <summary>
    /// The data serie for drawing the phonemes. Will draw only the bars!
    /// </summary>
    public class PhonemeBarDataSerie : LineDataSerie
    {
        /// <summary>
        /// One default Pen, created once per instance and shared as the outline pen by the bars and
        /// the target rings.
        /// </summary>
        private readonly Pen _barPen = new Pen();
        /// <summary>
        /// Fill for the left bar, or the single bar, when it is audible and not selected.
        /// </summary>
        public static readonly DependencyProperty FirstBarColorProperty = DependencyProperty.Register(
            nameof(FirstBarColor), typeof(Brush), typeof(PhonemeBarDataSerie), new PropertyMetadata(null));

        /// <summary>
        /// Fill for the right bar of a two-bar point.
        /// </summary>
        public static readonly DependencyProperty SecondBarColorProperty = DependencyProperty.Register(
            nameof(SecondBarColor), typeof(Brush), typeof(PhonemeBarDataSerie), new PropertyMetadata(null));

        /// <summary>
        /// Bar width in the same units as clientArea. It also sets the horizontal centre of the
        /// target and the inaudible icon, and the icon's vertical offset.
        /// </summary>
        public static readonly DependencyProperty BarWidthProperty = DependencyProperty.Register(
            nameof(BarWidth), typeof(double), typeof(PhonemeBarDataSerie), new PropertyMetadata(0.0));

        /// <summary>
        /// Horizontal gap between the two bars of a point, split evenly around the slot centre.
        /// </summary>
        public static readonly DependencyProperty BarPaddingProperty = DependencyProperty.Register(
            nameof(BarPadding), typeof(double), typeof(PhonemeBarDataSerie), new PropertyMetadata(0.0));

        /// <summary>
        /// Radius of the target's coloured ring. It is also the distance within which no connecting
        /// line is drawn between the target and the top of the bar.
        /// </summary>
        public static readonly DependencyProperty AnnotationRadiusProperty = DependencyProperty.Register(
            nameof(AnnotationRadius), typeof(double), typeof(PhonemeBarDataSerie), new PropertyMetadata(0.0));

        public static readonly DependencyProperty FirstAnnotationbrushProperty = DependencyProperty.Register(
            nameof(FirstAnnotationbrush), typeof(Brush), typeof(PhonemeBarDataSerie), new PropertyMetadata(null));

        /// <summary>
        /// Replacing this collection invokes DataPointsPropertyChanged. While it is null, OnRender
        /// draws nothing and leaves existing annotations untouched.
        /// </summary>
        public static readonly DependencyProperty PhonemeDataPointsProperty = DependencyProperty.Register(
            nameof(PhonemeDataPoints), typeof(ObservableCollection<PhonemeDataPoint>), typeof(PhonemeBarDataSerie),
            new PropertyMetadata(null, DataPointsPropertyChanged));

        public static readonly DependencyProperty SecondAnnotationBrushProperty = DependencyProperty.Register(
            nameof(SecondAnnotationBrush), typeof(Brush), typeof(PhonemeBarDataSerie), new PropertyMetadata(null));

        /// <summary>
        /// Shared title copied into every annotation this serie creates.
        /// </summary>
        public static readonly DependencyProperty AnnotationTitleProperty = DependencyProperty.Register(
            nameof(AnnotationTitle), typeof(string), typeof(PhonemeBarDataSerie), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Backing field for InaudibleBrush. Its name differs from the registered property name, so
        /// use this field when binding or calling SetValue from code.
        /// </summary>
        public static readonly DependencyProperty InaudibleBrushBrushProperty =
            DependencyProperty.Register(nameof(InaudibleBrush), typeof(Brush), typeof(PhonemeBarDataSerie),
                new PropertyMetadata(null));

        /// <summary>
        /// Backing field for InaudibleDrawing. It holds a Drawing, not a Geometry, despite its
        /// name.
        /// </summary>
        public static readonly DependencyProperty InaudibleGeometryProperty =
            DependencyProperty.Register(nameof(InaudibleDrawing), typeof(Drawing), typeof(PhonemeBarDataSerie),
                new PropertyMetadata(null));

        public Brush FirstBarColor
        {
            get { return (Brush)GetValue(FirstBarColorProperty); }
            set { SetValue(FirstBarColorProperty, value); }
        }

        public Brush SecondBarColor
        {
            get { return (Brush)GetValue(SecondBarColorProperty); }
            set { SetValue(SecondBarColorProperty, value); }
        }

        public double BarWidth
        {
            get { return (double)GetValue(BarWidthProperty); }
            set { SetValue(BarWidthProperty, value); }
        }

        public double BarPadding
        {
            get { return (double)GetValue(BarPaddingProperty); }
            set { SetValue(BarPaddingProperty, value); }
        }

        public double AnnotationRadius
        {
            get { return (double)GetValue(AnnotationRadiusProperty); }
            set { SetValue(AnnotationRadiusProperty, value); }
        }

        public Brush FirstAnnotationbrush
        {
            get { return (Brush)GetValue(FirstAnnotationbrushProperty); }
            set { SetValue(FirstAnnotationbrushProperty, value); }
        }

        public ObservableCollection<PhonemeDataPoint> PhonemeDataPoints
        {
            get { return (ObservableCollection<PhonemeDataPoint>)GetValue(PhonemeDataPointsProperty); }
            set { SetValue(PhonemeDataPointsProperty, value); }
        }

        public Brush SecondAnnotationBrush
        {
            get { return (Brush)GetValue(SecondAnnotationBrushProperty); }
            set { SetValue(SecondAnnotationBrushProperty, value); }
        }

        public string AnnotationTitle
        {
            get { return (string)GetValue(AnnotationTitleProperty); }
            set { SetValue(AnnotationTitleProperty, value); }
        }

        public Brush InaudibleBrush
        {
            get { return (Brush)GetValue(InaudibleBrushBrushProperty); }
            set { SetValue(InaudibleBrushBrushProperty, value); }
        }

        public Drawing InaudibleDrawing
        {
            get { return (Drawing)GetValue(InaudibleGeometryProperty); }
            set { SetValue(InaudibleGeometryProperty, value); }
        }

        #region Overrides of GraphDataSerie

        /// <summary>
        /// Example: clientArea.Width 600 and 6 points give pointWidth 100. The second slot starts
        /// at x=100 with centre 150. With BarWidth 10 and BarPadding 4, the left bar starts at
        /// 150-2-10=138 and the right at 152, leaving a 4-unit gap. A single bar would start at
        /// 145. Slots are measured from 0, not from clientArea.X.
        /// </summary>
        public override void OnRender(
            DrawingContext drawingContext,
            GraphControl graphControl,
            Rect clientArea,
            bool sizeChanged
        )
        {
            // The check runs before Annotations is cleared, so a null collection keeps the
            // previous render's annotations.
            if (PhonemeDataPoints == null)
            {
                return;
            }

            // Annotations are rebuilt on every render. Annotations added by anything else in the
            // same control are removed here too.
            if (graphControl.Annotations == null)
            {
                graphControl.Annotations = new ObservableCollection<Annotation>();
            }
            else
            {
                graphControl.Annotations.Clear();
            }

            // An empty collection divides by zero, but the loop then runs no times, so only the
            // annotation clearing takes effect.
            var pointWidth = clientArea.Width / PhonemeDataPoints.Count;
            var x = 0.0;

            foreach (var point in PhonemeDataPoints)
            {
                var xCenter = x + pointWidth / 2;

                // The left context is built before XPosition is known. Its position is filled in
                // below, depending on whether the point has one bar or two. Selection and MaxValue
                // apply to both bars.
                var barContext = new PhonemeBarDrawingContext
                {
                    AnnotationSide = AnnotationSide.Left,
                    DetectionBrush = FirstBarColor,
                    DrawingContext = drawingContext,
                    GraphControl = graphControl,
                    IsAccepted = point.IsAcceptedLeft,
                    IsInaudible = point.IsInaudibleLeft,
                    RecognitionBrush = FirstAnnotationbrush,
                    YDetection = point.YDetectionThresholdLeft,
                    YRecognition = point.YRecognitionThresholdLeft,
                    IsSelected = point.IsSelected,
                    InaudibleDrawing = InaudibleDrawing,
                    InaudibleBrush = InaudibleBrush,
                    YMax = point.MaxValue
                };

                // HasTwoBars is true when the right detection threshold is set or the right side
                // is marked inaudible.
                if (point.HasTwoBars)
                {
                    barContext.XPosition = x + pointWidth / 2 - BarPadding / 2 - BarWidth;
                    DrawBar(barContext, point.AnnotationTextLeft);

                    var secondBarContext = new PhonemeBarDrawingContext
                    {
                        AnnotationSide = AnnotationSide.Right,
                        DetectionBrush = SecondBarColor,
                        DrawingContext = drawingContext,
                        GraphControl = graphControl,
                        IsAccepted = point.IsAcceptedRight,
                        IsInaudible = point.IsInaudibleRight,
                        RecognitionBrush = SecondAnnotationBrush,
                        XPosition = x + pointWidth / 2 + BarPadding / 2,
                        YDetection = point.YDetectionThresholdRight,
                        YRecognition = point.YRecognitionThresholdRight,
                        IsSelected = point.IsSelected,
                        InaudibleDrawing = InaudibleDrawing,
                        InaudibleBrush = InaudibleBrush,
                        YMax = point.MaxValue
                    };
                    DrawBar(secondBarContext, point.AnnotationTextRight);
                }
                else
                {
                    barContext.XPosition = xCenter - BarWidth / 2;
                    DrawBar(barContext, point.AnnotationTextLeft);
                }

                // The label is drawn even when no bar was accepted, so every slot keeps its
                // phoneme text.
                DrawPhonemeText(drawingContext, graphControl, point, xCenter);

                x += pointWidth;
            }
        }

        /// <summary>
        /// Centres the phoneme text on barCenter and puts its top 2 units past the axis position of
        /// value 0. It uses the control's font settings and invariant culture.
        /// </summary>
        private static void DrawPhonemeText(
            DrawingContext drawingContext,
            GraphControl graphControl,
            PhonemeDataPoint phonemeDataPoint,
            double barCenter
        )
        {
            var typeface = new Typeface(graphControl.FontFamily, graphControl.FontStyle,
                                        graphControl.FontWeight, graphControl.FontStretch);

            var formattedText = new FormattedText(phonemeDataPoint.Phoneme, 
                                                  System.Globalization.CultureInfo.InvariantCulture,
                                                  FlowDirection.LeftToRight, 
                                                  typeface,
                                                  graphControl.FontSize, 
                                                  graphControl.FontBrush
            );

            double x = barCenter - formattedText.Width / 2.0;
            double y = graphControl.YAxis.GetPositionByValue(0.0) + 2;

            drawingContext.DrawText(formattedText, new Point(x, y));
        }

        /// <summary>
        /// An unaccepted bar draws nothing and adds no annotation. An inaudible bar gets neither a
        /// target nor an annotation.
        /// </summary>
        private void DrawBar(PhonemeBarDrawingContext context, string annotationDescription)
        {
            if (!context.IsAccepted)
            {
                return;
            }

            if (context.IsInaudible)
            {
                DrawInaudibleBar(context);
            }
            else
            {
                DrawAudibleBar(context);
                DrawBarRecognitionIndicator(context);
                CreateAndAddAnnotation(context, annotationDescription);
            }
        }

        /// <summary>
        /// Fills a rectangle from the axis position of 0 to the position of YDetection, with the
        /// two top corners rounded by 4. The height is the difference between those positions. With
        /// no detection value, no bar is drawn, though DrawBar still goes on to the target and
        /// annotation steps.
        /// </summary>
        private void DrawAudibleBar(PhonemeBarDrawingContext context)
        {
            if (context.YDetection == null)
            {
                return;
            }

            var graphControl = context.GraphControl;
            var yPositionLowerBar = graphControl.YAxis.GetPositionByValue(0);
            var yPositionTopBar = graphControl.YAxis.GetPositionByValue(context.YDetection.Value);

            Rect barRect = new Rect(context.XPosition, yPositionTopBar, BarWidth, yPositionLowerBar - yPositionTopBar);
            // A selected point is always filled red, overriding DetectionBrush on both of its
            // bars.
            if (context.IsSelected)
            {
                context.DrawingContext.DrawRoundedRectangle(new SolidColorBrush(Colors.Red), _barPen, barRect,
                                                            new CornerRadius(4, 4, 0, 0));
            }
            else
            {
                context.DrawingContext.DrawRoundedRectangle(context.DetectionBrush, _barPen, barRect,
                                                            new CornerRadius(4, 4, 0, 0));
            }
        }

        /// <summary>
        /// Fills the full height from 0 to YMax with InaudibleBrush and square corners, then
        /// overlays the inaudible icon.
        /// </summary>
        private void DrawInaudibleBar(PhonemeBarDrawingContext context)
        {
            if (context.YMax == null)
            {
                return;
            }

            var graphControl = context.GraphControl;
            var yPositionLowerBar = graphControl.YAxis.GetPositionByValue(0);
            var yPositionTopBar = graphControl.YAxis.GetPositionByValue(context.YMax.Value);

            Rect barRect = new Rect(context.XPosition, yPositionTopBar, BarWidth, yPositionLowerBar - yPositionTopBar);
            var inaudibleBarBrush = context.InaudibleBrush;

            context.DrawingContext.DrawRoundedRectangle(inaudibleBarBrush, _barPen, barRect,
                                                        new CornerRadius(0));

            DrawInaudibleIndicator(graphControl, context, context.YMax.Value);
        }

        /// <summary>
        /// Example: yMax 80 and axis Min 0 place the icon centre at the position of value 40. The
        /// icon sits on a white circle of radius 12, and the drawing is scaled to fit a 12 by 12
        /// box.
        /// </summary>
        private void DrawInaudibleIndicator(GraphControl graphControl, PhonemeBarDrawingContext context, double yMax)
        {
            // The argument is a data value; it is averaged with the axis minimum and the result
            // is converted to a screen position through GetPositionByValue. The icon's vertical
            // placement depends on this average.
            double yInaudibleIconCenter = graphControl.YAxis.GetPositionByValue((yMax + graphControl.YAxis.Min) / 2);
            // The computed centre is shifted by half of BarWidth toward smaller screen y before
            // use.
            Point inaudibleIconPoint = new Point(context.XPosition + (BarWidth / 2), yInaudibleIconCenter - BarWidth / 2);

            context.DrawingContext.DrawEllipse(new SolidColorBrush(Colors.White), new Pen(), inaudibleIconPoint, 12, 12);

            // Half of the drawing's scaled width and height are subtracted, so the scaled drawing
            // is centred on inaudibleIconPoint.
            double scaleFactor = GetScaleFactor(context.InaudibleDrawing);
            double x = inaudibleIconPoint.X - context.InaudibleDrawing.Bounds.Width * scaleFactor / 2;
            double y = inaudibleIconPoint.Y - context.InaudibleDrawing.Bounds.Height * scaleFactor / 2;
            // Translate is pushed before scale, so the offset is in screen units and scaling
            // happens around the translated origin. Each push needs a matching Pop, or later
            // drawing on this context stays transformed.
            context.DrawingContext.PushTransform(new TranslateTransform(x, y));
            context.DrawingContext.PushTransform(new ScaleTransform(scaleFactor, scaleFactor));
            context.DrawingContext.DrawDrawing(context.InaudibleDrawing);
            context.DrawingContext.Pop();
            context.DrawingContext.Pop();
        }

        /// <summary>
        /// Uses the smaller of the two ratios, so the drawing fits in 12 by 12 and keeps its aspect
        /// ratio. Example: bounds 24 by 48 give 0.5 and 0.25, so 0.25 is chosen and the drawing
        /// becomes 6 by 12.
        /// </summary>
        private static double GetScaleFactor(Drawing drawing)
        {
            double scaleX = 12 / drawing.Bounds.Width;
            double scaleY = 12 / drawing.Bounds.Height;

            double factor = scaleX > scaleY ? scaleY : scaleX;

            return factor;
        }

        /// <summary>
        /// Positions an annotation next to the bar. Left is XPosition minus 6 for the left bar and
        /// plus 22 for the right. Example: a left bar at 138 gives 132.
        /// </summary>
        private void CreateAndAddAnnotation(PhonemeBarDrawingContext context, string annotationDescription)
        {
            var annotationLeft = context.XPosition;

            // No annotation is added when the recognition threshold is missing.
            if (context.YRecognition == null)
            {
                return;
            }

            var annotationTop = context.YRecognition.Value;

            // The offsets are applied to the data value itself, not to a screen position. If
            // YDetection is null, the lifted comparison is false, so the +8 branch runs. Equal
            // values also take the +8 branch.
            if (context.YRecognition.Value < context.YDetection)
            {
                annotationTop -= 1;
            }
            else
            {
                annotationTop += 8;
            }

            switch (context.AnnotationSide)
            {
                case AnnotationSide.Left:
                    annotationLeft -= 6;
                    break;
                case AnnotationSide.Right:
                    annotationLeft += 22;
                    break;
            }

            // The annotation is active only when its description text is non-empty. Otherwise it
            // is still added, but inactive.
            var annotation = new PhonemeAnnotation
            {
                Left = annotationLeft,
                DataTop = annotationTop,
                IsActive = !string.IsNullOrEmpty(annotationDescription),
                Title = AnnotationTitle,
                Description = annotationDescription
            };

            context.GraphControl.Annotations.Add(annotation);
        }

        /// <summary>
        /// Draws a target icon at the recognition threshold of the bar.
        /// </summary>
        /// <param name="context">The drawing context for the bars.</param>
        private void DrawBarRecognitionIndicator(PhonemeBarDrawingContext context)
        {
            // The target and connector need both thresholds, so a missing one suppresses the whole
            // indicator.
            if (context.YRecognition == null || context.YDetection == null)
            {
                return;
            }

            var yRecognitionThresholdPosition =
                context.GraphControl.YAxis.GetPositionByValue(context.YRecognition.Value);

            var targetX = context.XPosition + BarWidth / 2;
            Point targetCenter = new Point(targetX, yRecognitionThresholdPosition);

            //Draw a target with white and recognition-colored rings, and a recognition-colored center.
            //Draw an additional line, if the detection is away from the target.
            var drawingContext = context.DrawingContext;

            // The ellipses are painted from largest to smallest, each over the centre of the one
            // before. Example: radius 9 gives a white ring at 10, a coloured ring at 9, white at 8
            // and a coloured dot of radius 3.
            drawingContext.DrawEllipse(new SolidColorBrush(Colors.White), _barPen, targetCenter, AnnotationRadius + 1,
                                       AnnotationRadius + 1);
            drawingContext.DrawEllipse(context.RecognitionBrush, _barPen, targetCenter, AnnotationRadius,
                                       AnnotationRadius);
            drawingContext.DrawEllipse(new SolidColorBrush(Colors.White), _barPen, targetCenter, AnnotationRadius - 1,
                                       AnnotationRadius - 1);
            drawingContext.DrawEllipse(context.RecognitionBrush, _barPen, targetCenter, AnnotationRadius / 3, AnnotationRadius / 3);

            var yDetectionPosition = context.GraphControl.YAxis.GetPositionByValue(context.YDetection.Value);
            Point recognitionCenter = new Point(targetX, yDetectionPosition);

            // Example: radius 9, target at y=100 and detection at y=150 give a distance of 50.
            // That is more than 9, so the line starts at the ring edge, y=109, and ends at 150.
            var detectionRecognitionDifference = Math.Abs(recognitionCenter.Y - targetCenter.Y);

            if (detectionRecognitionDifference <= AnnotationRadius)
            {
                return;
            }

            if (targetCenter.Y < recognitionCenter.Y)
            {
                targetCenter.Y += AnnotationRadius;
            }
            else
            {
                targetCenter.Y -= AnnotationRadius;
            }

            // The 3-wide white line is drawn first and the 1-wide coloured line over it, so the
            // connector gets a white outline.
            drawingContext.DrawLine(new Pen(new SolidColorBrush(Colors.White), 3.0), targetCenter, recognitionCenter);
            drawingContext.DrawLine(new Pen(context.RecognitionBrush, 1.0), targetCenter, recognitionCenter);
        }

        #endregion
    }

    /// <summary>
    /// Per-bar parameters assembled in OnRender and passed through DrawBar to each drawing helper,
    /// so the left and right bars share one code path.
    /// </summary>
    internal class PhonemeBarDrawingContext
    {
        public DrawingContext DrawingContext { get; set; }
        public GraphControl GraphControl { get; set; }
        public Brush RecognitionBrush { get; set; }
        public Brush DetectionBrush { get; set; }
        public bool IsAccepted { get; set; }
        public bool IsInaudible { get; set; }
        /// <summary>
        /// Left edge of the bar in clientArea units. The target and icon are centred at XPosition
        /// plus half of BarWidth.
        /// </summary>
        public double XPosition { get; set; }
        /// <summary>
        /// A data value converted through YAxis. It gives the top of an audible bar and the end of
        /// the connector line.
        /// </summary>
        public double? YDetection { get; set; }
        /// <summary>
        /// A data value for the target centre. It is also the base for the annotation's DataTop.
        /// </summary>
        public double? YRecognition { get; set; }
        public AnnotationSide AnnotationSide { get; set; }
        public bool IsSelected { get; set; }
        public Drawing InaudibleDrawing { get; set; }
        public Brush InaudibleBrush { get; set; }
        /// <summary>
        /// A data value giving the top of an inaudible bar and the upper end used to place its
        /// icon.
        /// </summary>
        public double? YMax { get; set; }
    }
}
