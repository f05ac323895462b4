/*
 * Holds a refresh-required flag and raises RefreshDataRequested on RefreshData only while that
 * flag is true. Setting the flag goes through ChangeAndNotify with PropertyChanged, so observers
 * can follow it. Callers set the flag first and then call RefreshData.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Common
{
	using System;
	using System.ComponentModel;

	using Norlebex.Core;

	/// <summary>
	/// This class identifies which data must be updated in the GUI.
	/// </summary>
	public class DataRefresh : IDataRefresh
	{
		private bool _isDataRefreshRequired;

		public event EventHandler RefreshDataRequested;
		public event PropertyChangedEventHandler PropertyChanged;

		public bool IsDataRefreshRequired
		{
			get
			{
				return this._isDataRefreshRequired;
			}
			set
			{
				this.PropertyChanged.ChangeAndNotify(ref this._isDataRefreshRequired, value, this);
			}
		}

		public void RefreshData()
		{
			// When the flag is false the call does nothing, so no listener is notified.
			if (this.IsDataRefreshRequired)
			{
				this.RefreshDataRequested.Notify(this, EventArgs.Empty);
			}
		}
	}
}
