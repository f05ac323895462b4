/*
 * Clones an ICloneable, returning null instead of calling Clone when the receiver is null.
 */
using System;

namespace Norlebex.PhonemeTest.Domain
{
    public static class CloneableExtensions
    {
        public static object CloneOrNull(this ICloneable obj)
        {
            return (obj == null) ? null : obj.Clone();
        }
    }
}
