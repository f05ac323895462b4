/*
 * Adapts a typed Comparison to the untyped IComparer and flips the sign of the result for
 * descending order.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Norlebex.Core.Presentation.Collections
{
    public sealed class Sorter<TData> : IComparer where TData : class
    {
        private readonly int _signum;

        private readonly Comparison<TData> _comparer;

        public Sorter(Comparison<TData> comparer, ListSortDirection direction)
        {
            // For example, a comparison result of -3 becomes 3 when sorting descending.
            _signum = direction == ListSortDirection.Ascending ? 1 : -1;
            _comparer = comparer;
        }

        public int Compare(object x, object y)
        {
            // A null argument also fails this check, so comparing a null throws the exception.
            if (!(x is TData) || !(y is TData))
            {
                throw new InvalidOperationException("Try to compare not comparable objects");
            }
            return _comparer((TData)x, (TData)y) * _signum;
        }
    }
}
