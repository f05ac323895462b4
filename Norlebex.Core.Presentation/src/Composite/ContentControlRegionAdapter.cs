/*
 * Connects a region to a ContentControl that shows one view at a time: the control's content
 * follows the first active view of a single-active-view region.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Norlebex.Core.Presentation.Composite
{
    public class ContentControlRegionAdapter : RegionAdapterBase<ContentControl>
    {
        protected override void Adapt(IRegion region, ContentControl regionTarget)
        {
            // Existing content, or a binding on Content, would be overwritten by the region, so
            // either one is rejected.
            if (regionTarget.Content != null || BindingOperations.GetBinding(regionTarget, ContentControl.ContentProperty) != null)
            {
                throw new InvalidOperationException("Content control has already a content");
            }

            // When no view is active, FirstOrDefault sets the content to null.
            region.ActiveViews.CollectionChanged +=
                (sender, args) => { regionTarget.Content = region.ActiveViews.FirstOrDefault(); };
        }

        protected override IRegion CreateRegion()
        {
            return new Region(RegionType.SingleActiveView);
        }
    }
}
