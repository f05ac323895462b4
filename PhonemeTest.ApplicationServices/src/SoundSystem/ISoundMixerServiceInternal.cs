using System;
using Norlebex.General.Audio;
using Norlebex.PhonemeTest.ApplicationServices.General;

namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem
{
    /// <summary>
    /// Provides access to singleton <see cref="ISoundMixer"/> instance.
    /// </summary>
    public interface ISoundMixerServiceInternal
    {
        /// <summary>
        /// Tries to update mixer values represented by the passed action if the current mixer is not null.
        /// </summary>
        /// <param name="updateDescription">The update description for informational purposes.</param>
        /// <param name="updateAction">The update action.</param>
        /// <returns>True if mixer was not null and the updateAction was passed to it, false otherwise.</returns>
        bool TryUpdateValues(string updateDescription, Action<ISoundMixer> updateAction);
    }
}
