using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlebex.ModelFramework.Collections
{
    /// <summary>
    /// Extension method for various collection types to convert them reentrant read-only lists.
    /// </summary>
    public static class ReadOnlyListExtension
    {
        /// <summary>
        /// Returns the given list as a <see cref="IReadOnlyList{T}"> "/> .
        /// <para>
        /// The list is not copied: Changes in the original list, if it is not an
        /// <see cref="IReadOnlyList{T}"/> already, of course will be visible
        /// in the returned <see cref="IReadOnlyList{T}"> "/> instance.
        /// </para>
        /// </summary>
        /// <typeparam name="TItem">Type of the items of the enumerable.</typeparam>
        /// <param name="list">The list to be returned as a list in <see cref="IReadOnlyList{T}"> "/> fashion.</param>
        /// <returns>The returned list; never <b>null</b> (unless <paramref name="list"/> was <b>null</b>.</returns>
        public static IReadOnlyList<TItem> ToReentrantReadOnly<TItem>(this IList<TItem> list)
        {
            // A null list passes through as null rather than throwing, so callers must handle a
            // null result.
            if (list == null)
            {
                return null;
            }

            // A list that already implements IReadOnlyList is returned as is, without a wrapper,
            // so it keeps its own type and behavior.
            var readOnlyList = list as IReadOnlyList<TItem>;
            if (readOnlyList != null)
            {
                return readOnlyList;
            }

            // The wrapper shares the list, so later changes to the list show through the returned
            // view.
            return new ReadOnlyList<TItem>(list);
        }

        /// <summary>
        /// Returns the given enumerable as <see cref="IReadOnlyList{T}"> "/> .
        /// <para>
        /// The enumeration is materialized into an array for the case the given <paramref name="items"/>
        /// is not a <see cref="IReadOnlyList{T}"> "/> already.
        /// </para>
        /// </summary>
        /// <typeparam name="TItem">Type of the items of the enumerable.</typeparam>
        /// <param name="items">The items, to be returned as a list in <see cref="IReadOnlyList{T}"> "/> fashion.</param>
        /// <returns>The returned list; never <b>null</b> (unless <paramref name="items"/> was <b>null</b>.</returns>
        public static IReadOnlyList<TItem> ToReentrantReadOnly<TItem>(this IEnumerable<TItem> items)
        {
            if (items == null)
            {
                return null;
            }

            // The enumerable is returned unchanged here and is not materialized, so a lazy source
            // that also implements IReadOnlyList stays lazy.
            var readOnlyList = items as IReadOnlyList<TItem>;
            if (readOnlyList != null)
            {
                return readOnlyList;
            }

            // ToArray enumerates the source once, so later changes to the source are not seen and
            // a lazy query is not re-run.
            return new ReadOnlyList<TItem>(items.ToArray());
        }
    }
}
