using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
    /// <summary>
    /// Represents a recognition item - it either holds the test stimulus or the actual maintenance or intro logatome.
    /// </summary>
    public interface IRecognitionItem : Configuration.ILogatomeInfo, INotifyPropertyChanged, IXmlSerializable
    {
        /// <summary>
        /// Null until a level is assigned. LevelType says how that level was derived.
        /// </summary>
        int? VolumeLevel { get; set; }
        bool IsToBePresented { get; set; }

        RecognitionVolumeLevelType LevelType { get; }

        /// <summary>
        /// True only for test stimuli. Maintenance and intro items are not scored.
        /// </summary>
        bool IsTestItem { get; }

        IUserReaction UserReaction { get; }
        /// <summary>
        /// A null logatomeType means no logatome was chosen.
        /// </summary>
        void SetUserReaction(LogatomeType? logatomeType, int elapsedMilliseconds, int numberOfPresentations);
        
        RecognitionTerminationType TerminationReason { get; set;}

        int NumOfPresentations { get; }
    }
}
