/*
 * Keeps each item's parent link in step with its membership: adding, inserting or replacing points
 * the item at the owning sequence, and removing or replacing clears the outgoing item's link.
 * Collection<T> routes Add, Insert, the indexer setter and Remove through these overrides.
 */
using Norlebex.Core;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.Domain.Execution.Distinction
{
    public class DistinctionItemCollection : Collection<IDistinctionItem>
    {
        private readonly IDistinctionSequence _parent;

        public DistinctionItemCollection(IDistinctionSequence parent)
        {
            Guard.ArgumentNotNull(parent, "parent");
            _parent = parent;
        }

        protected override void InsertItem(int index, IDistinctionItem item)
        {
            Guard.ArgumentNotNull(item, "item");
            // The link lets DistinctionItem.ItemType compare its phoneme with this sequence's
            // carrier phoneme.
            item.SetParent(_parent);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            var item = base[index];
            if (item != null)
                item.SetParent(null);
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, IDistinctionItem item)
        {
            Guard.ArgumentNotNull(item, "item");
            var old = base[index];
            if (old != null)
                old.SetParent(null);
            item.SetParent(_parent);
            base.SetItem(index, item);
        }

        public void AddRange(IEnumerable<IDistinctionItem> items)
        {
            foreach (var item in items)
            {
                // Each item goes through InsertItem; a null item throws there, leaving earlier
                // items added.
                Add(item);
            }
        }
    }
}
