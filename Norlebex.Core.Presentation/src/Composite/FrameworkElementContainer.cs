/*
 * A non-visual FrameworkElement that holds a list of elements declared in XAML and makes them its
 * logical children, so they join the logical tree. Each change to Items is first mirrored into the
 * logical tree and then re-raised through the container's own CollectionChanged. Enumerating the
 * container enumerates Items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.Composite
{
    [ContentProperty("Items")]
    public class FrameworkElementContainer : FrameworkElement, IEnumerable<FrameworkElement>, INotifyCollectionChanged
    {
        private readonly ObservableCollection<FrameworkElement> _items;
        /// <summary>
        /// Records which elements are currently attached as logical children, because a Reset event
        /// does not list the removed items.
        /// </summary>
        private readonly List<FrameworkElement> _logicalChildren = new List<FrameworkElement>();

        public FrameworkElementContainer()
        {
            _items = new ObservableCollection<FrameworkElement>();
            _items.CollectionChanged += OnItemsCollectionChanged;
        }

        public ObservableCollection<FrameworkElement> Items
        {
            get
            {
                return _items;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator<FrameworkElement> IEnumerable<FrameworkElement>.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Reporting Items as the logical children lets WPF reach them when it walks the logical
        /// tree.
        /// </summary>
        protected override IEnumerator LogicalChildren
        {
            get
            {
                return _items.GetEnumerator();
            }
        }

        private void OnItemsCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removals are handled before additions, so a Replace detaches the old element first.
            // A Reset (Clear) carries no old items, so every element attached so far is detached.
            var oldItems = (e.Action == NotifyCollectionChangedAction.Reset) ? _logicalChildren.ToArray() : e.OldItems;
            if (oldItems != null)
            {
                foreach (var item in oldItems)
                {
                    RemoveLogicalChild(item);
                    _logicalChildren.Remove((FrameworkElement)item);
                }
            }

            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    AddLogicalChild(item);
                    _logicalChildren.Add((FrameworkElement)item);
                }
            }

            if (CollectionChanged != null)
            {
                // Listeners receive the original event arguments only after the logical tree has
                // been updated.
                CollectionChanged(this, e);
            }
        }
    }
}
