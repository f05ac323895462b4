/*
 * Draws a background for a phoneme bar chart: the presenter's width is split into one equal column
 * per data point, and each column gets horizontal lines at that point's soft and moderate speech
 * range maxima. A legend at negative x, left of the presenter's origin, labels the bands with text
 * and separator lines. Render is called by the adorner presenter whose layer matches. Changing a
 * description asks the owning graph control to invalidate its adorner presenters so the new text
 * is drawn.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Norlebex.Core.Collections;
using Norlebex.Core.Presentation;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.Custom
{
    public class PhonemeBarBackgroundAdorner : Adorner
    {
        /// <summary>
        /// Shared by every line this adorner draws; brush and dash style are reapplied at the start
        /// of each render so property changes take effect on the next pass.
        /// </summary>
        private readonly Pen _pen;

        public PhonemeBarBackgroundAdorner()
        {
            _pen = new Pen
            {
                Thickness = 1.5
            };
        }

        public static readonly DependencyProperty PhonemeDataPointsProperty =
            DependencyProperty.Register("PhonemeDataPoints", typeof(ObservableCollection<PhonemeDataPoint>),
                typeof(PhonemeBarBackgroundAdorner),null
                );

        public static readonly DependencyProperty BoundaryBrushProperty = DependencyProperty.Register(
            "BoundaryBrush", typeof(Brush), typeof(PhonemeBarBackgroundAdorner), new PropertyMetadata(null));

        public static readonly DependencyProperty DashStyleProperty = DependencyProperty.Register("DashStyle",
            typeof(DashStyle), typeof(PhonemeBarBackgroundAdorner), new PropertyMetadata(null));

        public static readonly DependencyProperty LoudSpeechDescriptionProperty = DependencyProperty.Register(
            "LoudSpeechDescription", typeof (string), typeof (PhonemeBarBackgroundAdorner),
            new PropertyMetadata(null, OnDescriptionChanged));

        public static readonly DependencyProperty ModerateSpeechDescriptionProperty = DependencyProperty.Register(
            "ModerateSpeechDescription", typeof (string), typeof (PhonemeBarBackgroundAdorner),
            new PropertyMetadata(null, OnDescriptionChanged));

        public static readonly DependencyProperty SoftSpeechdescriptionProperty = DependencyProperty.Register(
            "SoftSpeechdescription", typeof (string), typeof (PhonemeBarBackgroundAdorner),
            new PropertyMetadata(default(string), OnDescriptionChanged));
        

        /// <summary>
        /// Getters are private, so these properties are write-only from outside the class.
        /// </summary>
        public ObservableCollection<PhonemeDataPoint> PhonemeDataPoints
        {
            private get { return (ObservableCollection<PhonemeDataPoint>) GetValue(PhonemeDataPointsProperty); }
            set { SetValue(PhonemeDataPointsProperty, value); }
        }

        public Brush BoundaryBrush
        {
            private get { return (Brush) GetValue(BoundaryBrushProperty); }
            set { SetValue(BoundaryBrushProperty, value); }
        }

        public DashStyle DashStyle
        {
            private get { return (DashStyle) GetValue(DashStyleProperty); }
            set { SetValue(DashStyleProperty, value); }
        }

        public string LoudSpeechDescription
        {
            private get { return (string) GetValue(LoudSpeechDescriptionProperty); }
            set { SetValue(LoudSpeechDescriptionProperty, value); }
        }

        public string ModerateSpeechDescription
        {
            private get { return (string) GetValue(ModerateSpeechDescriptionProperty); }
            set { SetValue(ModerateSpeechDescriptionProperty, value); }
        }

        private static void OnDescriptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a logical parent that is a GraphControl is asked to redraw; otherwise the new
            // text just waits for the next render.
            var graphControl = ((PhonemeBarBackgroundAdorner) d).Parent as GraphControl;
            if (graphControl != null)
            {
                graphControl.InvalidateAdornerPresenters();
            }
        }

        public string SoftSpeechdescription
        {
            private get { return (string) GetValue(SoftSpeechdescriptionProperty); }
            set { SetValue(SoftSpeechdescriptionProperty, value); }
        }

        /// <summary>
        /// Soft text sits at the mean of each range's midpoint; a soft range of 20 to 40
        /// contributes 30.
        /// </summary>
        private static readonly Func<PhonemeDataPoint, double> AverageSoftSpeechValueSelector = dataPoint => (dataPoint.SoftSpeechRange.Min + dataPoint.SoftSpeechRange.Max) / 2.0;

        /// <summary>
        /// Reads SoftSpeechRange.Max, so the loud and moderate averages bracket the band between
        /// the soft and moderate upper bounds.
        /// </summary>
        private static readonly Func<PhonemeDataPoint, double> AverageLoudSpeechValueSelector = dataPoint => dataPoint.SoftSpeechRange.Max;

        private static readonly Func<PhonemeDataPoint, double> AverageModerateSpeechValueSelector =
            dataPoint => dataPoint.ModerateSpeechRange.Max;

        internal override void Render(DrawingContext drawingContext, GraphControl graphControl, AdornerPresenter presenter)
        {
            // Returning on an empty collection also keeps DrawLegend's Average calls from running
            // on no elements, which would throw.
            if (PhonemeDataPoints == null || PhonemeDataPoints.Count == 0)
            {
                return;
            }


            _pen.Brush = BoundaryBrush;
            _pen.DashStyle = DashStyle;

            // Example: ActualWidth 600 with 4 points gives columns 150 wide, drawn at x 0-150,
            // 150-300, 300-450 and 450-600.
            var itemWidth = presenter.ActualWidth / PhonemeDataPoints.Count;
            var xPosition = 0.0;

            foreach (var phonemeDataPoint in PhonemeDataPoints)
            {
                // Both values go through the Y axis, so the lines sit at the pixel heights of this
                // point's range maxima only.
                var priTopLine = graphControl.YAxis.GetPositionByValue(phonemeDataPoint.SoftSpeechRange.Max);
                var secTopLine = graphControl.YAxis.GetPositionByValue(phonemeDataPoint.ModerateSpeechRange.Max);
                Point startPoint = new Point(xPosition, priTopLine);
                Point endPoint = new Point(xPosition + itemWidth, priTopLine);
                drawingContext.DrawLine(_pen, startPoint, endPoint);

                var secStartPoint = new Point(xPosition, secTopLine);
                var secEndPoint = new Point(xPosition + itemWidth, secTopLine);
                drawingContext.DrawLine(_pen, secStartPoint, secEndPoint);

                xPosition += itemWidth;
            }

            // -140 is the legend's left edge; separator lines run from there to x 0, the
            // presenter's left border.
            DrawLegend(drawingContext,graphControl,presenter,-140.0);
        }


        /// <summary>
        /// Labels are placed from averages over all points. Example with every point having soft
        /// range 20-40 and moderate max 60: loud text at (80 + 60) / 2 = 70, moderate text at (40 +
        /// 60) / 2 = 50, soft text at 30, separators at 40 and 60.
        /// </summary>
        private void DrawLegend(DrawingContext drawingContext, GraphControl graphControl, AdornerPresenter presenter,
            double xLeft)
        {
            var avgYValueForSoftSpeech = PhonemeDataPoints.Average(AverageSoftSpeechValueSelector);
            var avgYValueForModerateSpeech = PhonemeDataPoints.Average(AverageModerateSpeechValueSelector);
            var avgYValueForLoudSpeech = PhonemeDataPoints.Average(AverageLoudSpeechValueSelector);
            var textXPosition = -40.0;
            var loadSpeechYPosition = graphControl.YAxis.GetPositionByValue((80 + avgYValueForModerateSpeech)/2);
            DrawTextSpeechDescription(drawingContext,graphControl,LoudSpeechDescription,textXPosition,loadSpeechYPosition);

            var moderateSpeechYPosition =
                graphControl.YAxis.GetPositionByValue((avgYValueForLoudSpeech + avgYValueForModerateSpeech)/2);
            DrawTextSpeechDescription(drawingContext, graphControl, ModerateSpeechDescription, textXPosition,
                moderateSpeechYPosition);

            var softSpeechYPosition =
                graphControl.YAxis.GetPositionByValue(avgYValueForSoftSpeech);
            DrawTextSpeechDescription(drawingContext, graphControl, SoftSpeechdescription, textXPosition,
                softSpeechYPosition);

            // Separators are drawn only when a loud description is set, whatever the other
            // descriptions hold.
            if (!LoudSpeechDescription.IsNullOrEmpty())
            {
                DrawLegendSeparatorLine(drawingContext, graphControl, xLeft, avgYValueForLoudSpeech);
                DrawLegendSeparatorLine(drawingContext, graphControl, xLeft, avgYValueForModerateSpeech);
            }
        }

        private void DrawLegendSeparatorLine(DrawingContext drawingContext, GraphControl graphControl, double xLeft, double yValue)
        {
            // Draws a 140-pixel horizontal line at the pixel height of yValue, starting at xLeft.
            var leftPoint = new Point(xLeft, graphControl.YAxis.GetPositionByValue(yValue));
            var rightPoint = new Point((xLeft + 140), graphControl.YAxis.GetPositionByValue(yValue));

            drawingContext.DrawLine(_pen,leftPoint,rightPoint);
        }
        

        /// <summary>
        /// Draws left-to-right text in the graph's own font, including its weight, vertically
        /// centred on yPos by lifting it half its height.
        /// </summary>
        private static void DrawText(DrawingContext context, GraphControl graphControl, String text, double xPos, double yPos)
        {
            Typeface typeFace = new Typeface(graphControl.FontFamily, graphControl.FontStyle, graphControl.FontWeight, graphControl.FontStretch);
            FormattedText ft = new FormattedText(text, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, typeFace, graphControl.FontSize, graphControl.FontBrush);
            context.DrawText(ft, new Point(xPos, yPos - ft.Height / 2));
        }


        /// <summary>
        /// Unlike DrawText, forces normal weight and right-to-left flow; text for which
        /// IsNullOrEmpty reports true draws nothing, which is how a label is left out.
        /// </summary>
        private static void DrawTextSpeechDescription(DrawingContext context, GraphControl graphControl, String text, double xPos, double yPos)
        {
            if (text.IsNullOrEmpty())
            {
                return;
            }
            Typeface typeFace = new Typeface(graphControl.FontFamily, graphControl.FontStyle, FontWeights.Normal, graphControl.FontStretch);
            FormattedText ft = new FormattedText(text, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.RightToLeft, typeFace, graphControl.FontSize, graphControl.FontBrush);
            context.DrawText(ft, new Point(xPos, yPos - ft.Height / 2));
        }

    }
}
