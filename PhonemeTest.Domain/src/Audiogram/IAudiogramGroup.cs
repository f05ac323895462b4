using System;

namespace Norlebex.PhonemeTest.Domain.Audiogram
{
    /// <summary>
    /// Ties an audiogram to a session group, whose key is a DateTime, and to user initials.
    /// </summary>
    public interface IAudiogramGroup
    {
        /// <summary>
        /// Gets the id of the session group.
        /// </summary>
        DateTime Group { get; }

        string UserInitials { get; }

        /// <summary>
        /// Gets the adiogram for the session group.
        /// </summary>
        IAudiogram Audiogram { get; }
    }
}
