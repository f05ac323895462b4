/*
 * Adds a view to a region and then activates it in one call.
 */
namespace Norlebex.Core.Presentation.Composite
{
	public static class RegionExtensions
	{
		public static void AddAndActivate(this IRegion region, object view)
		{
			region.Add(view);
			region.Activate(view);
		}
	}
}
