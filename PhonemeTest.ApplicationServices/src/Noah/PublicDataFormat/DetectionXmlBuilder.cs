/*
 * Builds public-format detection results for each adjustable phoneme, but only once every such
 * phoneme's audibility is accepted; otherwise Build returns null.
 */
using System.Linq;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah.PublicDataFormat
{
    internal class DetectionXmlBuilder
    {
        private readonly ISession _session;

        public DetectionXmlBuilder(ISession session)
        {
            _session = Guard.ArgumentNotNull(session, "session");
        }

        public DetectionMeasurementType[] Build()
        {
            if (_session.Detection == null || _session.Detection.Phonemes == null || !IsMeasurementCompleted())
            {
                return null;
            }

            return _session.Detection.Phonemes
                .Where(phoneme => !phoneme.IsFixedLevel)
                .Select(CreateDetectionMeasurement).ToArray();
        }

        private DetectionMeasurementType CreateDetectionMeasurement(IPhoneme phoneme)
        {
            // The threshold is shifted by the phoneme's SPL offset. An audible phoneme with
            // hearing threshold 30 and offset 5 gives 35, and an inaudible one whose range max is
            // 80 gives 85.
            return new DetectionMeasurementType
            {
                Phoneme = ExportConverter.ConvertPhoneme(phoneme.PhonemeType),
                ThresholdSpl = GetDetectionThreshold(phoneme) + phoneme.LevelSplOffset,
                Termination = phoneme.PhonemeAudibility.IsAudible
                    ? DetectionTerminationType.Audible
                    : DetectionTerminationType.Inaudible,
            };
        }

        private int GetDetectionThreshold(IPhoneme phoneme)
        {
            if (!phoneme.PhonemeAudibility.IsAudible)
            {
                //if it was inaudible, our threshold is set to MAX!
                return phoneme.LevelInfo.Range.MaxValue;
            }
            // An audible PhonemeAudibility must be an IAudiblePhoneme; any other type throws
            // InvalidCastException here.
            return ((IAudiblePhoneme)phoneme.PhonemeAudibility).HearingThresholdLevel;
        }

        private bool IsMeasurementCompleted()
        {
            // Fixed-level phonemes are exempt from acceptance. An empty phoneme list counts as
            // completed, so Build then returns an empty array.
            return _session.Detection.Phonemes.All(item => item.IsFixedLevel || item.PhonemeAudibility.IsAccepted);
        }
    }
}
