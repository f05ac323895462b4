/*
 * An enumerable pair of reference-type items, addressable by Side or directly as Left and Right.
 */
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.Domain.Fitting
{
    public interface ISideCollection<T> : IEnumerable<T> where T : class
    {
        T this[Side side] { get; }
        T Left { get; }
        T Right { get; }
    }
}
