/*
 * Event data carrying the views that stopped being active and the views that became active in one
 * region change. Both sequences are kept as the references passed in and exposed read-only.
 */
using System;
using System.Collections.Generic;

namespace Norlebex.Core.Presentation.Composite
{
    public class RegionActiveViewsChangedEventArgs : EventArgs
    {
        private readonly IEnumerable<Object> _deactivatedViews;

        private readonly IEnumerable<Object> _activatedViews;

        public RegionActiveViewsChangedEventArgs(IEnumerable<Object> deactivatedViews, IEnumerable<Object> activatedViews)
        {
            _deactivatedViews = deactivatedViews;
            _activatedViews = activatedViews;
        }

        public IEnumerable<Object> DeactivatedViews
        {
            get
            {
                return _deactivatedViews;
            }
        }

        public IEnumerable<Object> ActivatedViews
        {
            get
            {
                return _activatedViews;
            }
        }
    }
}
