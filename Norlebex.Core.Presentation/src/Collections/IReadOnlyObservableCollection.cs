/*
 * Read-only, covariant view of an indexed collection that exposes Count and an indexer and reports
 * both item changes and property changes.
 */
namespace Norlebex.Core.Presentation.Collections {
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;

    public interface IReadOnlyObservableCollection<out TData> : IEnumerable<TData>, INotifyPropertyChanged, INotifyCollectionChanged {
        int Count { get; }

        TData this[int index] { get; }
    }
}
