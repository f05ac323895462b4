/*
 * Fluent query contract: DataTypeCodes and Module narrow the query and return the builder, then
 * All, Where or FirstOrDefault run it and return the matching actions.
 */
using System;
using System.Collections.Generic;

namespace Norlebex.NoahIntegration.Module
{
    public interface IActionQueryBuilder
    {
        IActionQueryBuilder DataTypeCodes(params NoahDataTypeCode[] dataTypeCodes);
        IActionQueryBuilder Module(INoahModule module);
        IEnumerable<INoahAction> All();
        IEnumerable<INoahAction> Where(Func<INoahAction, bool> predicate);
        INoahAction FirstOrDefault(Func<INoahAction, bool> predicate);
    }
}
