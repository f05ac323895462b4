/*
 * Exposes an initialized flag whose changes can be observed through property change notification.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Common
{
	using System.ComponentModel;

	public interface IDeferredInitializationInfo : INotifyPropertyChanged
	{
		bool IsInitialized
		{
			get;
		}
	}
}
