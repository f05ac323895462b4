/*
 * Draws phoneme detection results as a series of vertical bars in a graph, one column per data
 * point whose phoneme is not fixed-level. OnRender splits the client width into equal columns and
 * passes each point to DrawBar, which picks a painter from the phoneme's audibility and acceptance
 * and the point's highlight and selection flags, then writes the translated phoneme name under the
 * zero line. Each drawn bar rectangle is stored in _rectsOnScreen, which FindDataPoint and
 * Contains use for mouse hit testing. The graph control captured on the first OnRender call is
 * used by every drawing helper, so OnRender must run before any of them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Norlebex.Core.Presentation.Localization;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Library.Presentation.Controls.Graph;
using Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.Custom;
using Norlebex.PhonemeTest.Library.Presentation.Localization;

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    public class DetectionPhonemeBarDataSerie : LineDataSerie
    {
        #region Dependency properties

        /// <summary>
        /// The dependency properties below are set by bindings or markup; their CLR getters are
        /// private, so only this class reads them during rendering.
        /// </summary>
        public static readonly DependencyProperty TranslationContextProperty = DependencyProperty.Register("TranslationContext", typeof(ITranslationContext), typeof(DetectionPhonemeBarDataSerie), new PropertyMetadata(null));
        public static readonly DependencyProperty SetDrawingProperty = DependencyProperty.Register("SetDrawing", typeof(Drawing), typeof(DetectionPhonemeBarDataSerie), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedBarBorderBrushProperty = DependencyProperty.Register("SelectedBarBorderBrush", typeof(Brush), typeof(DetectionPhonemeBarDataSerie), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedBarBackgroundBrushProperty = DependencyProperty.Register("SelectedBarBackgroundBrush", typeof(Brush), typeof(DetectionPhonemeBarDataSerie), new PropertyMetadata(null));
        public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register("FontSize", typeof(double), typeof(DetectionPhonemeBarDataSerie), new PropertyMetadata(0.0d));
        public static readonly DependencyProperty FontBrushProperty = DependencyProperty.Register("FontBrush", typeof(Brush), typeof(DetectionPhonemeBarDataSerie), new PropertyMetadata(null));
        public static readonly DependencyProperty BarWidthProperty = DependencyProperty.Register("BarWidth", typeof(double), typeof(DetectionPhonemeBarDataSerie), new PropertyMetadata(0.0d));
        public static readonly DependencyProperty HighlightedBrushProperty = DependencyProperty.Register("HighlightedBrush", typeof(Brush), typeof(DetectionPhonemeBarDataSerie), new PropertyMetadata(null));
        public static readonly DependencyProperty NotAudibleBrushProperty = DependencyProperty.Register("NotAudibleBrush", typeof(Brush), typeof(PhonemeBarDataSerie), new PropertyMetadata(null));
        public static readonly DependencyProperty AudibleSavedBrushProperty = DependencyProperty.Register("AudibleSavedBrush", typeof(Brush), typeof(PhonemeBarDataSerie), new PropertyMetadata(null));
        public static readonly DependencyProperty NotSetBrushProperty = DependencyProperty.Register("NotSetBrush", typeof(Brush), typeof(PhonemeBarDataSerie), new PropertyMetadata(null));
        public static readonly DependencyProperty CurrentEditingBrushProperty = DependencyProperty.Register("CurrentEditingBrush", typeof(Brush), typeof(PhonemeBarDataSerie), new PropertyMetadata(null));
        /// <summary>
        /// Only points whose phoneme is not fixed-level are drawn; the collection must be set
        /// before the first render, since OnRender enumerates it without a null check.
        /// </summary>
        public static readonly DependencyProperty PhonemeDataPointsProperty = DependencyProperty.Register("PhonemeDataPoints", typeof(ObservableCollection<IPhonemeInfoDataPoint>), typeof(DetectionPhonemeBarDataSerie), new PropertyMetadata(null));
        public static readonly DependencyProperty InaudibleGeometryProperty = DependencyProperty.Register("InaudibleDrawing", typeof(Drawing), typeof(DetectionPhonemeBarDataSerie), new PropertyMetadata(null));
        #endregion
        /// <summary>
        /// Default pen shared by the bar, ellipse and selection shading outlines.
        /// </summary>
        private readonly Pen _barPen = new Pen();
        /// <summary>
        /// Maps each bar rectangle drawn in the last render to its data point; cleared and refilled
        /// on every OnRender, so hit testing always reflects the most recent layout and is empty
        /// before the first render.
        /// </summary>
        private readonly Dictionary<Rect, IPhonemeInfoDataPoint> _rectsOnScreen = new Dictionary<Rect, IPhonemeInfoDataPoint>();
        /// <summary>
        /// Captured once on the first OnRender and reused afterwards, even if later calls pass a
        /// different control.
        /// </summary>
        private GraphControl _graphControl;

        #region Properties

        public ITranslationContext TranslationContext
        {
            private get => (ITranslationContext)GetValue(TranslationContextProperty);
            set => SetValue(TranslationContextProperty, value);
        }

        public Drawing SetDrawing
        {
            private get => (Drawing)GetValue(SetDrawingProperty);
            set => SetValue(SetDrawingProperty, value);
        }

        public Brush SelectedBarBorderBrush
        {
            private get => (Brush)GetValue(SelectedBarBorderBrushProperty);
            set => SetValue(SelectedBarBorderBrushProperty, value);
        }

        public Brush SelectedBarBackgroundBrush
        {
            private get => (Brush)GetValue(SelectedBarBackgroundBrushProperty);
            set => SetValue(SelectedBarBackgroundBrushProperty, value);
        }

        public double FontSize
        {
            private get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public Brush FontBrush
        {
            private get => (Brush)GetValue(FontBrushProperty);
            set => SetValue(FontBrushProperty, value);
        }

        public double BarWidth
        {
            private get => (double)GetValue(BarWidthProperty);
            set => SetValue(BarWidthProperty, value);
        }

        public Brush HighlightedBrush
        {
            private get => (Brush)GetValue(HighlightedBrushProperty);
            set => SetValue(HighlightedBrushProperty, value);
        }

        public Brush NotAudibleBrush
        {
            private get => (Brush)GetValue(NotAudibleBrushProperty);
            set => SetValue(NotAudibleBrushProperty, value);
        }

        public Brush AudibleSavedBrush
        {
            private get => (Brush)GetValue(AudibleSavedBrushProperty);
            set => SetValue(AudibleSavedBrushProperty, value);
        }

        public Brush NotSetBrush
        {
            private get => (Brush)GetValue(NotSetBrushProperty);
            set => SetValue(NotSetBrushProperty, value);
        }

        public Brush CurrentEditingBrush
        {
            private get => (Brush)GetValue(CurrentEditingBrushProperty);
            set => SetValue(CurrentEditingBrushProperty, value);
        }

        public ObservableCollection<IPhonemeInfoDataPoint> PhonemeDataPoints
        {
            private get => (ObservableCollection<IPhonemeInfoDataPoint>)GetValue(PhonemeDataPointsProperty);
            set => SetValue(PhonemeDataPointsProperty, value);
        }

        public Drawing InaudibleDrawing
        {
            private get => (Drawing)GetValue(InaudibleGeometryProperty);
            set => SetValue(InaudibleGeometryProperty, value);
        }

        #endregion

        /// <summary>
        /// Lays out columns left to right in collection order. Example: a 600-wide client area with
        /// 4 non-fixed-level points gives columnWidth 150; with BarWidth 40, xAdjust is 75 - 20 =
        /// 55, so the first bar starts at x 55 with its label centred at 75, and the second starts
        /// at 205 with its label at 225.
        /// </summary>
        public override void OnRender(DrawingContext drawingContext, GraphControl graphControl, Rect clientArea, bool sizeChanged)
        {
            var pureProteids = PhonemeDataPoints.Where(info => !info.DetectionPhonemeInfo.Phoneme.IsFixedLevel).ToList();

            if (_graphControl == null)
            {
                _graphControl = graphControl;
            }

            var dataAreaWidth = clientArea.Width;
            var columnWidth = dataAreaWidth / pureProteids.Count;

            var barOffset = 0.0d;

            // Rectangles from the previous layout are discarded so stale positions cannot be hit
            // after a resize or data change.
            _rectsOnScreen.Clear();

            foreach (var proteidInfo in pureProteids)
            {
                var xAdjust = columnWidth / 2.0d - BarWidth / 2.0d;
                var barCenter = barOffset + columnWidth / 2.0d;

                var barPosition = barOffset + xAdjust;

                var rect = DrawBar(drawingContext, barPosition, proteidInfo);
                DrawPhonemeText(drawingContext, proteidInfo, barCenter);
                // Adding a rectangle equal to one already stored throws, so every drawn bar must
                // occupy a distinct rectangle.
                _rectsOnScreen.Add(rect, proteidInfo);
                // Removing before adding keeps exactly one subscription per point even though this
                // runs on every render.
                proteidInfo.PropertyChanged -= PhonemeDataPointOnPropertyChanged;
                proteidInfo.PropertyChanged += PhonemeDataPointOnPropertyChanged;

                barOffset += columnWidth;
            }
        }

        /// <summary>
        /// Clears the highlight flag on every point in the collection, then sets it on the point
        /// under the mouse; passing null just clears all highlights.
        /// </summary>
        public override void HighlightDataPoint(DataPoint mousePoint)
        {
            if (PhonemeDataPoints != null)
            {
                foreach (var dataPoint in PhonemeDataPoints.Where(dp => dp.IsHighlighted))
                {
                    dataPoint.IsHighlighted = false;
                }
            }

            if (mousePoint != null)
            {
                mousePoint.IsHighlighted = true;
            }
        }

        /// <summary>
        /// Returns the point whose stored bar contains the mouse position; with no match the
        /// default pair's null value is returned, so callers get null.
        /// </summary>
        public override DataPoint FindDataPoint(Point center, Rect captureArea, Point mousePosition)
        {
            return (DataPoint)_rectsOnScreen.SingleOrDefault(rect => rect.Key.Contains(mousePosition)).Value;
        }

        /// <summary>
        /// True when the position lies inside any bar drawn by the last render.
        /// </summary>
        public override bool Contains(Point position)
        {
            return _rectsOnScreen.Any(rect => rect.Key.Contains(position));
        }

        /// <summary>
        /// Centres the translated phoneme name horizontally on the column and places its top two
        /// pixels below the screen position of value 0.
        /// </summary>
        private void DrawPhonemeText(DrawingContext drawingContext, IPhonemeInfoDataPoint phonemeDataPoint, double barCenter)
        {
            var labelTypeface = new Typeface(
                _graphControl.FontFamily,
                _graphControl.FontStyle,
                _graphControl.FontWeight,
                _graphControl.FontStretch);

            var phonemeName = TranslationContext.TranslateEnum(phonemeDataPoint.DetectionPhonemeInfo.Phoneme.PhonemeType);

            var text = new FormattedText(
                phonemeName,
                CultureInfo.InvariantCulture,
                FlowDirection.LeftToRight,
                labelTypeface,
                _graphControl.FontSize,
                _graphControl.FontBrush);

            var barPositionX = barCenter - text.Width / 2;

            var barPositionY = _graphControl.YAxis.GetPositionByValue(0) + 2;
            drawingContext.DrawText(text, new Point(barPositionX, barPositionY));
        }

        /// <summary>
        /// Any property change on a subscribed point asks the graph control to refresh its data.
        /// </summary>
        private void PhonemeDataPointOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            _graphControl.OnDataChanged();
        }

        /// <summary>
        /// Order decides precedence: inaudible points ignore acceptance, highlight and selection;
        /// accepted points come next; a highlighted point is drawn as highlighted even if it is
        /// also selected; only the remaining points get the not-set bar.
        /// </summary>
        private Rect DrawBar(DrawingContext drawingContext, double xLeft, IPhonemeInfoDataPoint phonemeDataPoint)
        {
            if (!phonemeDataPoint.DetectionPhonemeInfo.Phoneme.PhonemeAudibility.IsAudible)
            {
                return DrawInaudibleBar(drawingContext, xLeft, phonemeDataPoint);
            }
            if (phonemeDataPoint.DetectionPhonemeInfo.Phoneme.PhonemeAudibility.IsAccepted)
            {
                return DrawAcceptedBar(drawingContext, xLeft, phonemeDataPoint);
            }
            if (phonemeDataPoint.IsHighlighted)
            {
                return DrawHighlightedBar(drawingContext, xLeft, phonemeDataPoint);
            }
            if (phonemeDataPoint.IsSelected)
            {
                return DrawSelectedPhonemeInfoBar(drawingContext, xLeft, phonemeDataPoint);
            }
            return DrawNotSetBar(drawingContext, xLeft, phonemeDataPoint);
        }

        /// <summary>
        /// Shades the column above the level without the two-unit overlap used for the selected
        /// bar, then draws the bar with its level label.
        /// </summary>
        private Rect DrawHighlightedBar(DrawingContext drawingContext, double xLeft, IPhonemeInfoDataPoint phonemeDataPoint)
        {
            var level = phonemeDataPoint.HearingThresholdLevel;
            DrawSelectedLines(drawingContext, xLeft, level, false);
            return DrawBar(drawingContext, xLeft, level, HighlightedBrush, GetFormattedLevel(level));
        }

        /// <summary>
        /// Formats with the invariant culture so the label does not vary with the user's locale,
        /// e.g. 35 becomes "35dB".
        /// </summary>
        private static string GetFormattedLevel(int level)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}dB", level);
        }

        /// <summary>
        /// Draws the bar to its current level and marks it with a "?" in the NotSetBrush colour on
        /// a white circle.
        /// </summary>
        private Rect DrawNotSetBar(DrawingContext drawingContext, double xLeft, IPhonemeInfoDataPoint phonemeDataPoint)
        {
            var level = phonemeDataPoint.HearingThresholdLevel;

            var rect = DrawBar(drawingContext, xLeft, level, NotSetBrush);
            DrawAnnotation(drawingContext, "?", xLeft, level, new SolidColorBrush(Colors.White), NotSetBrush);
            return rect;
        }

        /// <summary>
        /// Inaudible bars always reach the point's MaxValue rather than the threshold level; when
        /// highlighted or selected, the shading starts at MaxValue truncated to an integer.
        /// </summary>
        private Rect DrawInaudibleBar(DrawingContext drawingContext, double xLeft, IPhonemeInfoDataPoint phonemeDataPoint)
        {
            if (phonemeDataPoint.IsHighlighted || phonemeDataPoint.IsSelected)
            {
                DrawSelectedLines(drawingContext, xLeft, (int)phonemeDataPoint.MaxValue, false);
            }
            var rect = DrawBar(drawingContext, xLeft, phonemeDataPoint.MaxValue, NotAudibleBrush);
            DrawInaudibleIndicator(drawingContext, xLeft, phonemeDataPoint.MaxValue);
            return rect;
        }

        /// <summary>
        /// The white circle is centred halfway between MaxValue and the axis minimum, e.g. MaxValue
        /// 120 and Min -10 put it at value 55, and the inaudible drawing is scaled into it.
        /// </summary>
        private void DrawInaudibleIndicator(DrawingContext drawingContext, double xLeft, double maxValue)
        {
            var indicatorCenterY = _graphControl.YAxis.GetPositionByValue((maxValue + _graphControl.YAxis.Min) / 2.0);
            var indicatorCenter = new Point(xLeft + BarWidth / 2.0, indicatorCenterY);
            drawingContext.DrawEllipse(new SolidColorBrush(Colors.White), new Pen(), indicatorCenter, 14, 14);
            DrawDrawing(drawingContext, indicatorCenter, InaudibleDrawing);
        }

        /// <summary>
        /// Scales the drawing to fit a 14-unit box, then centres it on the given point; the
        /// translate is pushed first so the scale applies in the translated space, and both pushes
        /// are popped to restore the context for later drawing.
        /// </summary>
        private void DrawDrawing(DrawingContext drawingContext, Point center, Drawing drawing)
        {
            var scaleFactor = GetScaleFactor(drawing);
            var left = center.X - drawing.Bounds.Width * scaleFactor / 2;
            var top = center.Y - drawing.Bounds.Height * scaleFactor / 2;
            drawingContext.PushTransform(new TranslateTransform(left, top));
            drawingContext.PushTransform(new ScaleTransform(scaleFactor, scaleFactor));
            drawingContext.DrawDrawing(drawing);
            drawingContext.Pop();
            drawingContext.Pop();
        }

        /// <summary>
        /// The selected bar's shading starts two value units below the level so it overlaps the bar
        /// top, then the bar is drawn in CurrentEditingBrush with its level label.
        /// </summary>
        private Rect DrawSelectedPhonemeInfoBar(DrawingContext drawingContext, double xLeft, IPhonemeInfoDataPoint phonemeDataPoint)
        {
            var level = phonemeDataPoint.HearingThresholdLevel;
            DrawSelectedLines(drawingContext, xLeft, level, true);
            return DrawBar(drawingContext, xLeft, level, CurrentEditingBrush, GetFormattedLevel(level));
        }

        /// <summary>
        /// Fills a rounded rectangle from the axis maximum down to startLevel and draws vertical
        /// border lines on both bar edges from value 0 up to the axis maximum. The height barYTop -
        /// endPositionY assumes larger values map to smaller screen Y; a negative height would make
        /// the Rect constructor throw.
        /// </summary>
        private void DrawSelectedLines(DrawingContext drawingContext, double xLeft, int level, bool adjustStartLevel)
        {
            var graphControl = _graphControl;
            var startLevel = adjustStartLevel ? level - 2 : level;
            var barYTop = graphControl.YAxis.GetPositionByValue(startLevel);
            var startPositionY = graphControl.YAxis.GetPositionByValue(0);
            var endPositionY = graphControl.YAxis.GetPositionByValue(graphControl.YAxis.Max);
            var rect = new Rect(xLeft, endPositionY, BarWidth, barYTop - endPositionY);
            drawingContext.DrawRoundedRectangle(SelectedBarBackgroundBrush, _barPen, rect, new CornerRadius(4, 4, 0, 0));
            drawingContext.DrawLine(new Pen(SelectedBarBorderBrush, 1), new Point(xLeft, startPositionY), new Point(xLeft, endPositionY));
            drawingContext.DrawLine(new Pen(SelectedBarBorderBrush, 1), new Point(xLeft + BarWidth, startPositionY), new Point(xLeft + BarWidth, endPositionY));
        }

        /// <summary>
        /// When the point is selected or highlighted, the highlighted rendering with its column
        /// shading is drawn first, and the accepted bar and its set marker are then painted over
        /// it.
        /// </summary>
        private Rect DrawAcceptedBar(DrawingContext drawingContext, double xLeft, IPhonemeInfoDataPoint phonemeDataPoint)
        {
            var level = phonemeDataPoint.HearingThresholdLevel;
            if (phonemeDataPoint.IsSelected || phonemeDataPoint.IsHighlighted)
            {
                DrawHighlightedBar(drawingContext, xLeft, phonemeDataPoint);
            }
            var levelText = string.Format(CultureInfo.InvariantCulture, "{0}dB", level);
            var rect = DrawBar(drawingContext, xLeft, level, AudibleSavedBrush, levelText);
            DrawAnnotation(drawingContext, SetDrawing, xLeft, level, new SolidColorBrush(Colors.White));
            return rect;
        }

        /// <summary>
        /// Draws a bar with no label; the empty string makes the five-argument overload skip the
        /// text step.
        /// </summary>
        private Rect DrawBar(DrawingContext drawingContext, double xLeft, double yHeight, Brush brush)
        {
            return DrawBar(drawingContext, xLeft, yHeight, brush, string.Empty);
        }

        /// <summary>
        /// The rectangle runs from the screen Y of yHeight down to the screen Y of value 0 and is
        /// returned for hit testing. Any label is centred on the bar at value yHeight - 2, just
        /// inside the bar top.
        /// </summary>
        private Rect DrawBar(DrawingContext drawingContext, double xLeft, double yHeight, Brush brush, string text)
        {
            var graphControl = _graphControl;
            var startPositionY = graphControl.YAxis.GetPositionByValue(0);
            var barYTop = graphControl.YAxis.GetPositionByValue(yHeight);
            var rect = new Rect(xLeft, barYTop, BarWidth, startPositionY - barYTop);
            drawingContext.DrawRoundedRectangle(brush, _barPen, rect, new CornerRadius(4, 4, 0, 0));
            if (!string.IsNullOrEmpty(text))
            {
                var textPositionY = graphControl.YAxis.GetPositionByValue(yHeight - 2.0);
                DrawString(drawingContext, xLeft, textPositionY, text, FontBrush);
            }
            return rect;
        }

        /// <summary>
        /// Centres the text horizontally within BarWidth and vertically on yHeight, which is
        /// already a screen coordinate here, using this series' FontSize.
        /// </summary>
        private void DrawString(DrawingContext context, double xLeft, double yHeight, string text, Brush brush)
        {
            var typeface = new Typeface(
                _graphControl.FontFamily,
                _graphControl.FontStyle,
                _graphControl.FontWeight,
                _graphControl.FontStretch);
            var formattedText = new FormattedText(
                text,
                CultureInfo.InvariantCulture,
                FlowDirection.LeftToRight,
                typeface,
                FontSize,
                brush);
            context.DrawText(formattedText, new Point(xLeft + (BarWidth - formattedText.Width) / 2.0, yHeight - formattedText.Height / 2.0));
        }

        /// <summary>
        /// Text annotation: the circle is centred four value units below yHeight and the text is
        /// centred on that circle.
        /// </summary>
        private void DrawAnnotation(DrawingContext drawingContext, string text, double xLeft, double yHeight, Brush background, Brush textBrush)
        {
            var center = DrawAnnotationEllipse(drawingContext, xLeft, yHeight, background, false);
            DrawString(drawingContext, xLeft, center.Y, text, textBrush);
        }

        /// <summary>
        /// Drawing annotation: this overload passes true, so the circle is centred eight value
        /// units below yHeight, and the drawing is scaled into it.
        /// </summary>
        private void DrawAnnotation(DrawingContext drawingContext, Drawing drawing, double xLeft, double yHeight, Brush background)
        {
            var center = DrawAnnotationEllipse(drawingContext, xLeft, yHeight, background, true);
            DrawDrawing(drawingContext, center, drawing);
        }

        /// <summary>
        /// Picks the smaller of the two ratios so the whole drawing fits a 14 by 14 box while
        /// keeping its aspect ratio. Example: bounds 28 by 7 give 0.5 and 2, so 0.5 is used and the
        /// drawing becomes 14 by 3.5.
        /// </summary>
        private static double GetScaleFactor(Drawing drawing)
        {
            var scaleFactorX = 14 / drawing.Bounds.Width;
            var scaleFactorY = 14 / drawing.Bounds.Height;
            var scaleFactor = scaleFactorX > scaleFactorY ? scaleFactorY : scaleFactorX;
            return scaleFactor;
        }

        /// <summary>
        /// Offsets are in axis value units, not pixels: for level 40 the centre sits at value 32
        /// when the flag is true and at 36 when it is false. The circle has radius 14 around the
        /// horizontal centre of the bar, and its centre is returned for placing the content.
        /// </summary>
        private Point DrawAnnotationEllipse(DrawingContext drawingContext, double xLeft, double yHeight, Brush background, bool hasText)
        {
            var yAdjustedHeight = hasText ? yHeight - 8.0 : yHeight - 4.0;
            var yCenter = _graphControl.YAxis.GetPositionByValue(yAdjustedHeight);
            var xCenter = xLeft + BarWidth / 2.0;
            var center = new Point(xCenter, yCenter);
            drawingContext.DrawEllipse(background, _barPen, center, 14, 14);
            return center;
        }
    }
}
