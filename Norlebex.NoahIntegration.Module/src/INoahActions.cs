/*
 * Enumerable actions of one session that can also add and remove actions.
 */
using System.Collections.Generic;

namespace Norlebex.NoahIntegration.Module
{
    public interface INoahActions : IEnumerable<INoahAction>
    {
        void AddAction(INoahAction action);
        void RemoveAction(INoahAction action);
    }
}
