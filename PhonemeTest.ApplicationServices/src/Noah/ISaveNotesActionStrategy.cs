using Norlebex.NoahIntegration.Module;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah
{
    /// <summary>
    /// Noah action strategy, must encapsulate all Noah save-notes-related actions.
    /// </summary>
    public interface ISaveNotesActionStrategy
    {
        /// <summary>
        /// Method called when the app should call Noah to save notes in connected session.
        /// </summary>
        /// <param name="sessionEnvelope">The session envelope containing the session, the test result, and notes to be saved.</param>
        /// <param name="sessionAction">The session action to be saved notes for.</param>
        void SaveNotesAction(ISessionEnvelope sessionEnvelope, INoahAction sessionAction);
    }
}
