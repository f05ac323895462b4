using System;
using System.Collections.Generic;

namespace Norlebex.Core.Presentation.Composite
{
    /// <summary>
    /// The region adapter to use for each type of control that hosts a region.
    /// </summary>
    public class RegionAdapterMappings
    {
        readonly Dictionary<Type, IRegionAdapter> _mappings = new Dictionary<Type, IRegionAdapter>();

        public void RegisterMapping(Type controlType, IRegionAdapter adapter)
        {
            _mappings.Add(Guard.ArgumentNotNull(controlType, "controlType"), Guard.ArgumentNotNull(adapter, "adapter"));
        }

        /// <summary>
        /// Returns the adapter registered for the type or, failing that, for its nearest base type.
        /// </summary>
        public IRegionAdapter GetMapping(Type controlType)
        {
            for (var type = controlType; type != null; type = type.BaseType)
            {
                IRegionAdapter adapter;
                if (_mappings.TryGetValue(type, out adapter))
                {
                    return adapter;
                }
            }

            throw new KeyNotFoundException("No region adapter registered for " + controlType);
        }
    }
}
