/*
 * A session exposes only its collection of actions.
 */
namespace Norlebex.NoahIntegration.Module
{
    public interface INoahSession
    {
        INoahActions Actions { get; }
    }
}
