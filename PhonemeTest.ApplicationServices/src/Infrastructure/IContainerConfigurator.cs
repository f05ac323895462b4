namespace Norlebex.PhonemeTest.ApplicationServices.Infrastructure
{
	/// <summary>
	/// Configures the container with the services of the application services layer.
	/// </summary>
	public interface IContainerConfigurator
	{
		void Configure(IContainerRegistration container, bool isRunningInNoah);
	}
}
