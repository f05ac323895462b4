namespace Norlebex.Core.Presentation.Collections {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    public interface ICollectionView<T> : IEnumerable<T>, ICollectionView {
        /// <summary>
        /// Typed replacement for the untyped current item of the base view.
        /// </summary>
        T CurrentItem { get; set; } // hide base class member so we can override the return type.     
        new T Current { get; set; }
        event EventHandler<EventArgs<T>> CurrentItemChanged;
    }
}
