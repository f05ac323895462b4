using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Norlebex.Core.Presentation.Composite
{
    public class ItemsControlRegionAdapter : RegionAdapterBase<ItemsControl>
    {

        /// <summary>
        /// Adapt refuses a control that already has ItemsSource set or bound, because the region
        /// views are assigned to ItemsSource below and would replace that source.
        /// </summary>
        protected override void Adapt(IRegion region, ItemsControl regionTarget)
        {
            // silverlight throws exception if already bind to null
            if (regionTarget.ItemsSource != null || BindingOperations.GetBinding(regionTarget, ItemsControl.ItemsSourceProperty) != null)
            {
                throw new InvalidOperationException("Items control has already an items source");
            }

            // clean all items and readd them to the region
            if (regionTarget.Items.Count > 0)
            {
                // Each view declared directly in the control moves into the region. A duplicate
                // item makes region.Add throw.
                foreach (var item in regionTarget.Items)
                {
                    region.Add(item);
                }

                // remove view here since Silverlight (in the time of development) allow it
                regionTarget.Items.Clear();
            }

            if (RegionSortHelper.GetIsSorted(regionTarget))
            {
                var sortPropertyName = RegionSortHelper.GetSortPropertyName(regionTarget);
                // bind to region ->
                // controls becomes a mirrorview of the region
                if (sortPropertyName != null)
                {
                    // The sorted view wraps region.Views, so adds and removes in the region also
                    // appear in the control.
                    regionTarget.ItemsSource = RegionSortHelper.GetSortedItemsSource((IList)region.Views, sortPropertyName);
                }
                else
                {
                    regionTarget.ItemsSource = RegionSortHelper.GetSortedItemsSource((IList)region.Views);
                }
            }
            else
            {
                regionTarget.ItemsSource = region.Views;
            }

        }

        protected override IRegion CreateRegion()
        {
            // In this region type every added view counts as active, and Deactivate throws.
            return new Region(RegionType.AllActiveViews);
        }

    }
}
