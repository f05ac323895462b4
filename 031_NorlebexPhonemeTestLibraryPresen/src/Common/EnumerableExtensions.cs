using System.Collections.Generic;
using System.Linq;

namespace Norlebex.PhonemeTest.Library.Presentation
{
    /// <summary>
    /// Stands in for Norlebex.Core.Collections.EnumerableExtensions.IsNullOrEmpty, which part 035
    /// lacks (called on strings here and in part 019); to be dropped once 035 has it.
    /// </summary>
    internal static class EnumerableExtensions
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items)
        {
            return items == null || !items.Any();
        }
    }
}
