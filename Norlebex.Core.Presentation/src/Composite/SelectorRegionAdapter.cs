using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Norlebex.Core.Presentation.Composite
{
    /// <summary>
    /// Lists a region's views in a Selector; the selected item is the region's active view.
    /// </summary>
    public class SelectorRegionAdapter : RegionAdapterBase<Selector>
    {
        protected override void Adapt(IRegion region, Selector regionTarget)
        {
            if (regionTarget.ItemsSource != null || BindingOperations.GetBinding(regionTarget, ItemsControl.ItemsSourceProperty) != null)
            {
                throw new InvalidOperationException("Selector has already an items source");
            }

            foreach (var item in regionTarget.Items)
            {
                region.Add(item);
            }
            regionTarget.Items.Clear();
            regionTarget.ItemsSource = region.Views;

            // Selecting a view activates it; activating a view from code selects it.
            regionTarget.SelectionChanged += (sender, args) =>
            {
                foreach (var item in args.AddedItems.Cast<object>().Where(region.Views.Contains))
                {
                    region.Activate(item);
                }
            };
            region.ActiveViews.CollectionChanged +=
                (sender, args) => { regionTarget.SelectedItem = region.ActiveViews.FirstOrDefault(); };
        }

        protected override IRegion CreateRegion()
        {
            return new Region(RegionType.SingleActiveView);
        }
    }
}
