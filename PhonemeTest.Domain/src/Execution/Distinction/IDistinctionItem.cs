/*
 * One distinction presentation with its phoneme, item type, nullable volume level and a reaction
 * that can be set and reset.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Execution.Distinction
{
    public interface IDistinctionItem : INotifyPropertyChanged, IXmlSerializable
    {
        PhonemeType Phoneme { get; }

        DistinctionItemType ItemType { get; }
        int? VolumeLevel { get; set; }
        IUserReaction UserReaction { get; }

        void SetUserReaction(int elapsedMilliseconds);
        void ResetUserReaction();

        /// <summary>
        /// Links the item back to its owning IDistinctionSequence.
        /// </summary>
        void SetParent(IDistinctionSequence sequence);
    }
}
