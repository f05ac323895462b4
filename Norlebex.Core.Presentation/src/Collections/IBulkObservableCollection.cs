/*
 * Contract for collections that take a whole sequence of items at once to add, remove or replace.
 */
namespace Norlebex.Core.Presentation.Collections {
    using System.Collections.Generic;

    public interface IBulkObservableCollection<in TItem> {
        void AddRange(IEnumerable<TItem> collection);
        void RemoveRange(IEnumerable<TItem> collection);
        void ReplaceCollection(IEnumerable<TItem> collection);
    }
}
