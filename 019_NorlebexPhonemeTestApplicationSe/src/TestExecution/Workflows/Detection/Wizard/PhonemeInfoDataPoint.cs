namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard
{
    using System;
    using Domain;
    using Library.Presentation.Controls.Graph;

    /// <summary>
    /// Concrete class for dataPoint which references to <see cref="IDetectionPhonemeInfo"/>
    /// </summary>
    public class PhonemeInfoDataPoint : DataPoint, IPhonemeInfoDataPoint
    {
        private IDetectionPhonemeInfo _detectionPhoemeInfo;
        private readonly int _splOffset;

        public PhonemeInfoDataPoint(int splOffset)
        {
            _splOffset = splOffset;
        }

        public IDetectionPhonemeInfo DetectionPhoemeInfo
        {
            get
            {
                return _detectionPhoemeInfo;
            }
            set
            {
                // Detaching from the old info first means a replaced info can no longer raise
                // change notifications for this point.
                if (_detectionPhoemeInfo != null)
                {
                    _detectionPhoemeInfo.PropertyChanged -= DetectionPhoemeInfoOnPropertyChanged;    
                }

                _detectionPhoemeInfo = value;

                if (_detectionPhoemeInfo != null)
                {
                    _detectionPhoemeInfo.PropertyChanged += DetectionPhoemeInfoOnPropertyChanged;    
                }

                // The notification fires even when the value is set to null or to the same
                // instance.
                RaisePropertyChanged("DetectionPhoemeInfo");
            }
        }

        public int HearingThresholdLevel
        {
            get
            {
                // Phonemes that are not IAudiblePhoneme have no threshold and chart at 0 with no
                // offset added. For example, a threshold of 20 with an offset of 10 gives 30.
                var phoneme = _detectionPhoemeInfo.Phoneme.PhonemeAudibility as IAudiblePhoneme;
                return phoneme != null ? phoneme.HearingThresholdLevel + _splOffset : 0;
            }
        }

        public double MaxValue
        {
            get
            {
                // Range bounds are shifted by the phoneme's own LevelSplOffset, not by the offset
                // passed to the constructor.
                return _detectionPhoemeInfo.Phoneme.LevelInfo.Range.MaxValue + _detectionPhoemeInfo.Phoneme.LevelSplOffset;
            }
        }

        public double MinValue
        {
            get
            {
                return _detectionPhoemeInfo.Phoneme.LevelInfo.Range.MinValue + _detectionPhoemeInfo.Phoneme.LevelSplOffset;
            }
        }

        private void DetectionPhoemeInfoOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Any change inside the info is reported as a change of the whole DetectionPhoemeInfo,
            // so bindings re-read every derived value.
            RaisePropertyChanged("DetectionPhoemeInfo");
        }

        public override bool Equals(object obj)
        {
            var other = obj as PhonemeInfoDataPoint;
            if (other == null)
            {
                return false;
            }

            // Two points are equal when they reference the same info instance; the offset is
            // ignored.
            return DetectionPhoemeInfo == other.DetectionPhoemeInfo;
        }

        public override int GetHashCode()
        {
            // Throws when no info is set, so a point must have its info before it goes into a
            // hashed collection.
            return DetectionPhoemeInfo.GetHashCode();
        }
    }
}
