using System;

namespace Norlebex.Core.Presentation.Composite
{
	/// <summary>
	/// A Simple wrapper to provide a <see cref="EventArgs"/> containing the <see cref="IRegion"/> name.
	/// </summary>
	public class RegionNameEventArgs : EventArgs
	{
		/// <summary>
		/// Constructor for the EventArgs
		/// </summary>
		/// <param name="regionName">The name of the region in which the event occured.</param>
		public RegionNameEventArgs(string regionName)
		{
			// The name is stored as given, so it may be null or empty.
			RegionName = regionName;
		}

		/// <summary>
		/// Name of the region in which the event occured.
		/// </summary>
		public string RegionName { get; private set; }

		/// <summary>
		/// Returns the string representation of the event.
		/// </summary>
		/// <returns>The string representation of the event.</returns>
		public override string ToString()
		{
			// Returns the name unchanged, so the result can be null when the name was null.
			return RegionName;
		}

	}


}
