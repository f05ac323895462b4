using System;
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.Domain.Audiogram
{
    /// <summary>
    /// Source of audiograms per patient. Call CanProvideAudiograms before FindAll. Changed carries
    /// no detail, so listeners must query again.
    /// </summary>
    public interface IAudiogramRepository
    {
        /// <summary>
        /// Sent when any value in the repository has changed.
        /// </summary>
        event EventHandler Changed;

        /// <summary>
        /// Gets a value indicating whether the repository can provide audiograms.
        /// </summary>
        bool CanProvideAudiograms();

        /// <summary>
        /// Retrieves all adiogram group ids.
        /// </summary>
        /// <returns></returns>
        IEnumerable<IAudiogramGroup> FindAll(int patientId);
    }
}
