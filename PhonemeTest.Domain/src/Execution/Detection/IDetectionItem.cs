/*
 * One detection trial: its phoneme, level info, volume level, presentation flag, recorded user
 * reaction and termination reason.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Norlebex.PhonemeTest.Domain.Common;

namespace Norlebex.PhonemeTest.Domain.Execution.Detection
{
    public interface IDetectionItem : INotifyPropertyChanged, IXmlSerializable
    {
        PhonemeType PhonemeType { get; set; }
        IScalarContinuousValueInfo<int> LevelInfo { get; set; }
        /// <summary>
        /// The volume level is nullable, so an item can exist before a volume level is assigned.
        /// </summary>
        int? VolumeLevel { get; set; }
        bool IsToBePresented { get; set; }

        /// <summary>
        /// The reaction is read-only; SetUserReaction records detection, elapsed milliseconds and
        /// presentation count in a single call.
        /// </summary>
        IUserReaction UserReaction { get; }
        void SetUserReaction(bool isDetected, int elapsedMilliseconds, int numberOfPresentations);

        DetectionTerminationType TerminationReason { get; set; }

        int NumOfPresentations { get; }
    }
}
