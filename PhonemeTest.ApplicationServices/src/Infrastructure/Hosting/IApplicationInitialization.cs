namespace Norlebex.PhonemeTest.ApplicationServices.Infrastructure.Hosting
{
	/// <summary>
	/// Initializes the application once the shell is hosted.
	/// </summary>
	public interface IApplicationInitialization
	{
		void Initialize(bool isFirstInitializationAfterInstallation);
	}
}
