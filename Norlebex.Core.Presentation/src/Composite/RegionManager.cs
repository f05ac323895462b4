using System;
using System.Collections.Generic;
using System.Windows;

namespace Norlebex.Core.Presentation.Composite
{
    /// <summary>
    /// Keeps the named regions of a shell. A control becomes a region when it has a RegionName and a
    /// region manager (set on it or inherited from an ancestor such as the shell); its type selects
    /// the adapter from the mappings.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        /// <summary>
        /// Inherits carries a manager set on the shell down to every descendant, so a control only
        /// needs a RegionName to be picked up.
        /// </summary>
        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached("RegionManager", typeof(IRegionManager), typeof(RegionManager), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, OnRegionManagerChanged));
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        readonly RegionAdapterMappings _regionAdapterMappings;
        readonly Dictionary<string, IRegion> _regions = new Dictionary<string, IRegion>();

        public event EventHandler<RegionNameEventArgs> RegionAttached;

        public RegionManager(RegionAdapterMappings regionAdapterMappings)
        {
            _regionAdapterMappings = Guard.ArgumentNotNull(regionAdapterMappings, "regionAdapterMappings");
        }

        /// <summary>
        /// This is the live dictionary, not a copy. Entries added through it skip the adapter and
        /// raise no RegionAttached.
        /// </summary>
        public IDictionary<string, IRegion> Regions
        {
            get { return _regions; }
        }

        public void AttachNewRegion(object regionTarget, string regionName)
        {
            Guard.ArgumentNotNullOrEmpty(regionName, "regionName");
            var region = _regionAdapterMappings.GetMapping(regionTarget.GetType()).Initialize(regionTarget);
            region.RegionManager = this;
            // Dictionary.Add throws for a name already used in this manager, and by then the
            // adapter has already run on the target.
            _regions.Add(regionName, region);
            // Raised only after the region is registered, so handlers can look it up by name.
            RegionAttached.Notify(this, new RegionNameEventArgs(regionName));
        }

        public IRegionManager CreateRegionManager()
        {
            // The new manager shares the adapter mappings but starts with no regions, so region
            // names can be reused under it.
            return new RegionManager(_regionAdapterMappings);
        }

        public static IRegionManager GetRegionManager(DependencyObject target)
        {
            return (IRegionManager)target.GetValue(RegionManagerProperty);
        }

        public static void SetRegionManager(DependencyObject target, IRegionManager value)
        {
            target.SetValue(RegionManagerProperty, value);
        }

        public static string GetRegionName(DependencyObject regionTarget)
        {
            return (string)regionTarget.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject regionTarget, string regionName)
        {
            regionTarget.SetValue(RegionNameProperty, regionName);
        }

        /// <summary>
        /// This and OnRegionNameChanged cover either order of setting name and manager: the region
        /// is attached when the second arrives. It also runs on named descendants when an inherited
        /// manager changes.
        /// </summary>
        static void OnRegionManagerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var regionName = GetRegionName(d);
            if (e.NewValue != null && regionName != null)
            {
                ((IRegionManager)e.NewValue).AttachNewRegion(d, regionName);
            }
        }

        /// <summary>
        /// Clearing the name (a null new value) attaches nothing.
        /// </summary>
        static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var regionManager = GetRegionManager(d);
            if (regionManager != null && e.NewValue != null)
            {
                regionManager.AttachNewRegion(d, (string)e.NewValue);
            }
        }
    }
}
