namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
	using Norlebex.PhonemeTest.ApplicationServices.Common;

	/// <summary>
	/// This service manages the application state.
	/// </summary>
	public interface IApplicationStateService : ISettingsService<IApplicationStateSettings>
	{
		/// <summary>
		/// Tablet connection state and info about the connected tablet.
		/// </summary>
		bool IsConnectionToTabletActive { get; set; }

		string ConnectedTabletInfo { get; set; }
	}
}
