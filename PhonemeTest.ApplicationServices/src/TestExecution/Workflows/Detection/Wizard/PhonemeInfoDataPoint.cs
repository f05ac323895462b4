/*
 * Adapts one detection phoneme info into a graph data point, exposing its hearing threshold and
 * level range in SPL terms and forwarding its change notifications. The info is swapped through
 * one property that moves the change subscription, so the point only listens to the info it
 * currently holds. Two offsets are used: the constructor's offset shifts the hearing threshold,
 * while each phoneme's own level offset shifts its range.
 */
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
        private IDetectionPhonemeInfo _detectionPhonemeInfo;
        /// <summary>
        /// Added only to the hearing threshold, not to MinValue or MaxValue.
        /// </summary>
        private readonly int _splOffset;

        public PhonemeInfoDataPoint(int splOffset)
        {
            _splOffset = splOffset;
        }

        public IDetectionPhonemeInfo DetectionPhonemeInfo
        {
            get
            {
                return _detectionPhonemeInfo;
            }
            set
            {
                // Detaching from the previous info stops it raising changes on this point after it
                // has been replaced.
                if (_detectionPhonemeInfo != null)
                {
                    _detectionPhonemeInfo.PropertyChanged -= DetectionPhonemeInfoOnPropertyChanged;    
                }

                _detectionPhonemeInfo = value;

                if (_detectionPhonemeInfo != null)
                {
                    _detectionPhonemeInfo.PropertyChanged += DetectionPhonemeInfoOnPropertyChanged;    
                }

                RaisePropertyChanged("DetectionPhonemeInfo");
            }
        }

        public int HearingThresholdLevel
        {
            get
            {
                var phoneme = _detectionPhonemeInfo.Phoneme.PhonemeAudibility as IAudiblePhoneme;
                // Example: a threshold of 20 with an offset of 5 reads 25, while a phoneme that is
                // not an IAudiblePhoneme reads 0 with no offset added. The info must be set before
                // this is read.
                return phoneme != null ? phoneme.HearingThresholdLevel + _splOffset : 0;
            }
        }

        public double MaxValue
        {
            get
            {
                // Example: a range maximum of 80 with a level offset of 10 gives 90.
                return _detectionPhonemeInfo.Phoneme.LevelInfo.Range.MaxValue + _detectionPhonemeInfo.Phoneme.LevelSplOffset;
            }
        }

        public double MinValue
        {
            get
            {
                return _detectionPhonemeInfo.Phoneme.LevelInfo.Range.MinValue + _detectionPhonemeInfo.Phoneme.LevelSplOffset;
            }
        }

        private void DetectionPhonemeInfoOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Any change inside the info is reported as a change of the whole DetectionPhonemeInfo,
            // so bindings re-read every derived value.
            RaisePropertyChanged("DetectionPhonemeInfo");
        }

        public override bool Equals(object obj)
        {
            var other = obj as PhonemeInfoDataPoint;
            if (other == null)
            {
                return false;
            }

            // The operands are typed as an interface, so this compares references, and two points
            // match only when they wrap the same info object.
            return DetectionPhonemeInfo == other.DetectionPhonemeInfo;
        }

        public override int GetHashCode()
        {
            // Hashes the same info object that Equals compares, so equal points give equal hashes;
            // the info must be set first.
            return DetectionPhonemeInfo.GetHashCode();
        }
    }
}
