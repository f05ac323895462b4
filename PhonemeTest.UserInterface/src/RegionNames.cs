/*
 * String constants naming the main-content and overlay regions by URI.
 */
namespace Norlebex.PhonemeTest.UserInterface
{
	public static class RegionNames
	{
		public const string MainContent = "region://MainShell/MainContent";
        public const string Overlay = @"region://Overlay/Content";
	}
}
