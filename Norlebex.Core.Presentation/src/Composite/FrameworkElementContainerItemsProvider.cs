/*
 * Finds the FrameworkElementContainer that supplies the items for a given element and returns it
 * both as the item list and as the source of change notifications.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Controls;

namespace Norlebex.Core.Presentation.Composite
{
    public class FrameworkElementContainerItemsProvider : IItemsProvider
    {
        #region IItemsProvider Members
        public IEnumerable GetItems(Object item)
        {
            return GetContainerForItem(item);
        }

        public INotifyCollectionChanged GetAsNotifyCollection(Object item)
        {
            return GetContainerForItem(item);
        }

        private static FrameworkElementContainer GetContainerForItem(Object item)
        {
            // The item may itself be the container, or a UserControl whose Content is one;
            // anything else yields null.
            var container = item as FrameworkElementContainer;
            if (container == null)
            {
                var userControl = item as UserControl;
                if (userControl != null)
                {
                    container = userControl.Content as FrameworkElementContainer;
                }
            }

            return container;
        }
        #endregion
    }
}
