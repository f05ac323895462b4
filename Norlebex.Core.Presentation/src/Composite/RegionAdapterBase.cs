/*
 * Base class for adapters that connect a region to a control of type T. Initialize creates the
 * region, lets subclasses attach behaviors, calls Adapt to connect the region to the control, and
 * then returns the region.
 */
using System;

namespace Norlebex.Core.Presentation.Composite
{
    public abstract class RegionAdapterBase<T> : IRegionAdapter where T : class
    {
        public IRegion Initialize(T regionTarget)
        {
            IRegion region = CreateRegion();
            AttachBehaviors(region, regionTarget);

            Adapt(region, regionTarget);

            return region;
        }

        protected virtual void AttachBehaviors(IRegion region, T regionTarget)
        {
        }

        IRegion IRegionAdapter.Initialize(Object regionTarget)
        {
            // The untyped entry point rejects null and targets that are not a T before delegating
            // to the typed Initialize.
            if (regionTarget == null)
            {
                throw new ArgumentNullException("regionTarget");
            }

            T typedRegionTarget = regionTarget as T;
            if (typedRegionTarget == null)
            {
                throw new InvalidOperationException("Invalid Type");
            }

            return Initialize(typedRegionTarget);
        }

        protected abstract void Adapt(IRegion region, T regionTarget);

        protected abstract IRegion CreateRegion();
    }
}
