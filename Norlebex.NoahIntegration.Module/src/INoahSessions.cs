/*
 * Enumerable sessions that can also start an action query over themselves.
 */
using System.Collections.Generic;

namespace Norlebex.NoahIntegration.Module
{
    public interface INoahSessions : IEnumerable<INoahSession>
    {
        IActionQueryBuilder ActionQuery();
    }
}
