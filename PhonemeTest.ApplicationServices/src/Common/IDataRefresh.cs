namespace Norlebex.PhonemeTest.ApplicationServices.Common
{
	using System.ComponentModel;

	/// <summary>
	/// Defines the interface of a DataRefresh.
	/// </summary>
	public interface IDataRefresh : INotifyPropertyChanged
	{
		/// <summary>
		/// When false, RefreshData does not request a refresh.
		/// </summary>
		bool IsDataRefreshRequired { get; }

		/// <summary>
		/// Requests a refresh only when one is required.
		/// </summary>
		void RefreshData();
	}
}
