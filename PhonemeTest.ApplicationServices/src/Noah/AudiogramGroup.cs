/*
 * Immutable record pairing a group timestamp and user initials with one audiogram;
 * NoahAudiogramRepository builds one per group of actions.
 */
using System;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Audiogram;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah
{
    public class AudiogramGroup : IAudiogramGroup
    {
        private readonly DateTime _group;
        private readonly IAudiogram _audiogram;
        private readonly string _userInitials;

        public AudiogramGroup(DateTime group, string userInitials, IAudiogram audiogram)
        {
            _group = group;
            _userInitials = userInitials;
            // Only the audiogram is null-checked; the timestamp and initials are stored as given.
            _audiogram = Guard.ArgumentNotNull(audiogram, "audiogram");
        }

        public DateTime Group
        {
            get { return _group; }
        }

        public string UserInitials
        {
            get { return _userInitials; }
        }

        public IAudiogram Audiogram
        {
            get { return _audiogram; }
        }
    }
}
