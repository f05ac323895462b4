/*
 * Draws one shaded threshold band per phoneme column on a graph, for a chosen hearing-loss level.
 * For each data point, the aided or unaided ThresholdInfo is picked according to IsAided. That
 * info's min and max for the current ThresholdLevel are then mapped through the graph's Y axis to
 * form a padded rectangle within the point's equal-width column. Changes to ThresholdLevel,
 * IsAided and IsEnabled ask the parent GraphControl to redraw its adorner presenters, and nothing
 * is drawn while the adorner is disabled.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.Custom
{
    public class ThresholdAdorner : Adorner
    {
        public static readonly DependencyProperty BackgroundBrushProperty =
            DependencyProperty.Register("BackgroundBrush", typeof (Brush), typeof (ThresholdAdorner),
                new PropertyMetadata(null));

        public static readonly DependencyProperty PhonemeDataPointsProperty =
            DependencyProperty.Register("PhonemeDataPoints", typeof (ObservableCollection<PhonemeDataPoint>),
                typeof (ThresholdAdorner), new PropertyMetadata(null));

        public static readonly DependencyProperty ThresholdLevelProperty =
            DependencyProperty.Register("ThresholdLevel", typeof (ThresholdLevel), typeof (ThresholdAdorner),
                new PropertyMetadata(ThresholdLevel.Mild, OnAdornerRenderAwarePropertyChanged));

        public static readonly DependencyProperty IsAidedProperty =
            DependencyProperty.Register("IsAided", typeof (bool), typeof (ThresholdAdorner),
                new PropertyMetadata(false, OnAdornerRenderAwarePropertyChanged));

        private const int BarPadding = 10;

        static ThresholdAdorner()
        {
            // IsEnabled is given the same repaint callback, so enabling or disabling the adorner
            // shows or hides the bands.
            UIElement.IsEnabledProperty.OverrideMetadata(typeof (ThresholdAdorner),
                new FrameworkPropertyMetadata(true, OnAdornerRenderAwarePropertyChanged));
        }

        public Brush BackgroundBrush
        {
            private get { return (Brush) GetValue(BackgroundBrushProperty); }
            set { SetValue(BackgroundBrushProperty, value); }
        }

        public ObservableCollection<PhonemeDataPoint> PhonemeDataPoints
        {
            private get { return (ObservableCollection<PhonemeDataPoint>) GetValue(PhonemeDataPointsProperty); }
            set { SetValue(PhonemeDataPointsProperty, value); }
        }

        public ThresholdLevel ThresholdLevel
        {
            private get { return (ThresholdLevel) GetValue(ThresholdLevelProperty); }
            set { SetValue(ThresholdLevelProperty, value); }
        }

        public bool IsAided
        {
            private get { return (bool) GetValue(IsAidedProperty); }
            set { SetValue(IsAidedProperty, value); }
        }

        private static void OnAdornerRenderAwarePropertyChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // Only an adorner whose logical parent is a GraphControl causes a redraw; otherwise
            // the change has no visible effect until the next render.
            var graphControl = LogicalTreeHelper.GetParent(sender) as GraphControl;
            if (graphControl != null)
            {
                graphControl.InvalidateAdornerPresenters();
            }
        }

        internal override void Render(DrawingContext drawingContext, GraphControl graphControl,
            AdornerPresenter presenter)
        {
            // Do not Draw when Disabled
            if(!IsEnabled || PhonemeDataPoints == null)
            {
                return;
            }

            // An empty collection makes this division meaningless, but the loop below then has
            // nothing to draw.
            var phonemeWidth = presenter.ActualWidth/PhonemeDataPoints.Count;
            double pointX = 0; // Start from Left
            foreach (var point in PhonemeDataPoints)
            {
                var thresholdData = GetThresholdData(point);
                var minValue = GetMinValue(thresholdData);
                var maxValue = GetMaxValue(thresholdData);

                var zeroPos = graphControl.YAxis.GetPositionByValue(0);
                // The expression reduces to the Y position of minValue itself, and likewise for
                // maxValue below.
                var minPos = zeroPos - (zeroPos - graphControl.YAxis.GetPositionByValue(minValue));
                var maxPos = zeroPos - (zeroPos - graphControl.YAxis.GetPositionByValue(maxValue));

                // 10 px is trimmed from each side of a column, so columns narrower than 20 px give
                // a zero width.
                var width = System.Math.Max(0, phonemeWidth - BarPadding*2);
                var height = minPos - maxPos;
                // For example, with 50 px columns the second bar starts at x 60 and is 30 px wide,
                // running from the max position down to the min position.
                var rect = new Rect(pointX + BarPadding, maxPos, width, height);

                drawingContext.DrawRectangle(BackgroundBrush, new Pen(), rect);
                pointX += phonemeWidth;
            }
        }

        private double GetMaxValue(ThresholdInfo data)
        {
            switch (ThresholdLevel)
            {
                case ThresholdLevel.Mild:
                    return data.MildMax;
                case ThresholdLevel.Moderate:
                    return data.ModerateMax;
                case ThresholdLevel.Severe:
                    return data.SevereMax;
            }
            // Any level other than the three handled yields 0, and GetMinValue does the same.
            return 0;
        }

        private double GetMinValue(ThresholdInfo data)
        {
            switch (ThresholdLevel)
            {
                case ThresholdLevel.Mild:
                    return data.MildMin;
                case ThresholdLevel.Moderate:
                    return data.ModerateMin;
                case ThresholdLevel.Severe:
                    return data.SevereMin;
            }
            return 0;
        }

        private ThresholdInfo GetThresholdData(PhonemeDataPoint phonemeDataPoint)
        {
            // Each point carries both data sets, so switching IsAided only changes which set is
            // read.
            return IsAided ? phonemeDataPoint.ThresholdInfoAided : phonemeDataPoint.ThresholdInfoUnaided;
        }
    }
}
