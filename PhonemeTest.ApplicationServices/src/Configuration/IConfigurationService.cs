/*
 * Exposes two bindable commands, one to edit a configuration and one to load it.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Configuration
{
	using System.Windows.Input;

	public interface IConfigurationService
	{
		ICommand EditConfigurationCommand { get; }

		ICommand LoadConfigurationCommand { get; }
	}
}
