namespace Norlebex.PhonemeTest.ApplicationServices.Infrastructure.Hosting
{
	/// <summary>
	/// Asked by the host whether the application may close.
	/// </summary>
	public interface IApplicationExit
	{
		bool Close();
	}
}
