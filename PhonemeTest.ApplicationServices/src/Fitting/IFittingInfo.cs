/*
 * Reports whether fitting information is available, and notifies observers when that flag changes.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Fitting
{
	using System.ComponentModel;

	public interface IFittingInfo : INotifyPropertyChanged
	{
		bool FittingInfoAvailable
		{
			get;
		}
	}
}
