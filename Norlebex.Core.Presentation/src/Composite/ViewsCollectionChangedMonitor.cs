/*
 * Watches a views collection and forwards its change events, except while one or more combine
 * scopes are open. Inside a scope, each change's old and new items are gathered into two lists.
 * When the outermost scope is disposed, a single Replace event carries them all. Region uses this
 * so that a deactivate followed by an activate reaches its listeners as one change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Norlebex.Core.Presentation.Composite
{
    internal class ViewsCollectionChangedMonitor 
    {
        readonly IViewsCollection _viewsCollection;
        /// <summary>
        /// Depth of nested combine scopes; zero means events pass straight through.
        /// </summary>
        uint _combineEvents;
        readonly List<object> _combinedOldItems;
        readonly List<object> _combinedNewItems;

        public event EventHandler<NotifyCollectionChangedEventArgs> CollectionChanged;

        public ViewsCollectionChangedMonitor(IViewsCollection viewsCollectionToMonitor)
        {
            _viewsCollection = Guard.ArgumentNotNull(viewsCollectionToMonitor, "viewsCollectionToMonitor");
            _viewsCollection.CollectionChanged += this.OnViewsCollectionOnCollectionChanged;


            _combinedOldItems = new List<object>();
            _combinedNewItems = new List<object>();
        }


        /// <summary>
        /// Callers wrap their changes in a using block; disposing the result closes this scope, and
        /// scopes may nest.
        /// </summary>
        public IDisposable CombineEvents()
        {
            EnterCombineEvents();

            return new DelegateDisposable(ExitCombineEvents, alwaysRun: true);
        }

        void EnterCombineEvents()
        {
            _combineEvents++;
        }

        bool IsCombiningEvents()
        {
            return _combineEvents != 0;
        }

        void ExitCombineEvents()
        {
            // Checked before decrementing, so an unmatched exit throws instead of taking the
            // unsigned counter below zero.
            if (!IsCombiningEvents())
            {
                throw new InvalidOperationException("Combining Events mode is not active; Call EnterCombineEvents to activate Combining Events mode");
            }

            _combineEvents--;
            //Nested transactions are collected until the last transaction scope goes out of range. Then the entire batch of
            //commands from all transactions are executed.
            if (!IsCombiningEvents())
            {
                // Only the last exit raises an event, and only if something changed; for example,
                // removing A then adding B in one scope yields one Replace with new items [B] and
                // old items [A].
                if (_combinedOldItems.Any() || _combinedNewItems.Any())
                {
                    CollectionChanged.Notify(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                                                                                                                       _combinedNewItems, _combinedOldItems));
                    _combinedOldItems.Clear();
                    _combinedNewItems.Clear();
                }
            }
        }



        void OnViewsCollectionOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            if (IsCombiningEvents())
            {
                MergeDistinctItems(_combinedOldItems, notifyCollectionChangedEventArgs.OldItems);
                MergeDistinctItems(_combinedNewItems, notifyCollectionChangedEventArgs.NewItems);
            }
            else
            {
                CollectionChanged.Notify(this, notifyCollectionChangedEventArgs);
            }
        }

        private void MergeDistinctItems(List<Object> destinationList, IEnumerable listToMerge)
        {
            if (listToMerge != null)
            {
                // Except skips items already gathered and repeats within the incoming list, so an
                // item is listed once per side; an item removed and then re-added appears in both
                // lists.
                destinationList.AddRange(listToMerge.Cast<Object>().Except(destinationList));
            }
        }
    }
}
