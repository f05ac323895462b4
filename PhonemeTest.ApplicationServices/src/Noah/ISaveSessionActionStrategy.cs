using Norlebex.NoahIntegration.Module;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah
{
    /// <summary>
    /// Noah action strategy, must encapsulate all Noah save-session-related actions.
    /// </summary>
    public interface ISaveSessionActionStrategy
    {
        /// <summary>
        /// Method called when the app should call Noah to save actions in connected session.
        /// </summary>
        /// <param name="sessionEnvelope">The session envelope containing the session and the test result data.</param>
        /// <param name="isFinalSave">If true, then Noah will create a new revision for the connection on success.</param>
        /// <returns>The action to be saved to Noah.</returns>
        INoahAction SaveSessionAction(ISessionEnvelope sessionEnvelope, bool isFinalSave);

        /// <summary>
        /// Method called when the action should be deleted.
        /// </summary>
        /// <param name="sessionEnvelope">The session envelope containing the session and the test result data.</param>
        void DeleteSessionAction(ISessionEnvelope sessionEnvelope);
    }
}
