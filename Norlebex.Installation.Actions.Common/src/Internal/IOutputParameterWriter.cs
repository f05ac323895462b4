/*
 * Copies an action's output properties back to the session after it runs.
 */
namespace Norlebex.Installation.Actions.Common.Internal
{
    public interface IOutputParameterWriter
    {
        void WriteParameters<TAction>(TAction action, ISession session);
    }
}
