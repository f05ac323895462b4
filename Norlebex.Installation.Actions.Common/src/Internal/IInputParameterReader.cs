/*
 * Fills an action's input properties from a session and reports success.
 */
namespace Norlebex.Installation.Actions.Common.Internal
{
    public interface IInputParameterReader
    {
        bool ReadParameters<TAction>(TAction action, ISession session);
    }
}
