using System.Windows;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.Custom
{
    /// <summary>
    /// The data point (bar) with the phoneme data for the PhonemeTestResultControl.
    /// </summary>
    public class PhonemeDataPoint : DataPoint
    {
        private double _yDetectionThresholdLeft;

        public PhonemeDataPoint()
        {
            // The ranges are created up front so callers can set their bounds without null checks.
            SoftSpeechRange = new Range();
            ModerateSpeechRange = new Range();
            LoudSpeechRange = new Range();
        }

        /// <summary>
        /// Gets or sets the left detection threshold value.
        /// </summary>
        public double YDetectionThresholdLeft
        {
            get { return _yDetectionThresholdLeft;}
            // Only this threshold raises a change notification. The other properties are plain
            // auto-properties, so the chart is not told when they change.
            set {
                _yDetectionThresholdLeft = value;
                RaisePropertyChanged("YDetectionThresholdLeft");
            }
        }

        /// <summary>
        /// Gets or sets the right detection threshold value. Can be null if there is no second bar.
        /// </summary>
        public double? YDetectionThresholdRight { get; set; }

        /// <summary>
        /// Gets or sets the left recognition threshold value. Can be null if no value is available.
        /// </summary>
        public double? YRecognitionThresholdLeft { get; set; }

        /// <summary>
        /// Gets or sets the right recognition threshold value. Can be null if no value is available or there is no second bar.
        /// </summary>
        public double? YRecognitionThresholdRight { get; set; }

        /// <summary>
        /// Gets if the data point has two bars.
        /// </summary>
        public bool HasTwoBars => 
            YDetectionThresholdRight != null ||
            IsInaudibleRight;

        /// <summary>
        /// Gets or sets if the left bar is not identified.
        /// </summary>
        public bool IsInaudibleLeft { get; set; }

        /// <summary>
        /// Gets or sets if the right bar is not identified.
        /// </summary>
        public bool IsInaudibleRight { get; set; }

        /// <summary>
        /// Gets or sets if the left bar has been accepted.
        /// </summary>
        public bool IsAcceptedLeft { get; set; }

        /// <summary>
        /// Gets or sets if the right bar has been accepted.
        /// </summary>
        public bool IsAcceptedRight { get; set; }

        /// <summary>
        /// Gets or sets the SS range.
        /// </summary>
        public Range SoftSpeechRange { get; set; }

        /// <summary>
        /// Gets or sets the MS range.
        /// </summary>
        public Range ModerateSpeechRange { get; set; }

        /// <summary>
        /// Gets or sets the LS range.
        /// </summary>
        public Range LoudSpeechRange { get; set; }

        /// <summary>
        /// Gets or sets the phoneme as string.
        /// </summary>
        public string Phoneme { get; set; }

        /// <summary>
        /// Gets or sets the annotation text for the left bar.
        /// </summary>
        public string AnnotationTextLeft { get; set; }

        /// <summary>
        /// Gets or sets the annotation text for the right bar.
        /// </summary>
        public string AnnotationTextRight { get; set; }

        /// <summary>
        /// Gets or sets the aided threshold info.
        /// </summary>
        public ThresholdInfo ThresholdInfoAided { get; set; }

        /// <summary>
        /// Gets or sets the unaided threshold info.
        /// </summary>
        public ThresholdInfo ThresholdInfoUnaided { get; set; }

        /// <summary>
        /// Gets or sets the maximum value for the bar.
        /// </summary>
        public double MaxValue { get; set; }

        /// <summary>
        /// Gets or sets the minimum value for the bar.
        /// </summary>
        public double MinValue { get; set; }
    }
}
