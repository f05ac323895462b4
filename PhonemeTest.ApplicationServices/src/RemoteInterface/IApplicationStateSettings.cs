namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
	using System.ComponentModel;

	/// <summary>
	/// This contains all required information about the application state.
	/// </summary>
	public interface IApplicationStateSettings : INotifyPropertyChanged
	{
		/// <summary>
		/// Current state reported to the remote interface.
		/// </summary>
		ApplicationState ApplicationState { get; }
	}
}
