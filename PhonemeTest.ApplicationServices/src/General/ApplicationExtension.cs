/*
 * Stores and reads a hosting environment in the WPF application's Properties dictionary under one
 * fixed key. Any code that holds the Application instance can therefore reach the hosting
 * environment.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.General
{
	using System.Windows;

	public static class ApplicationExtension
	{
		private const string Key = "Norlebex.PhonemeTest.ApplicationServices.General.HostingEnvironment";

		public static IHostingEnvironment GetHostingEnvironment(this Application application)
		{
			// Returns null when nothing is stored under the key.
			return application.Properties.Contains(Key) ? (IHostingEnvironment)application.Properties[Key] : null;
		}

		public static void SetHostingEnvironment(this Application application, IHostingEnvironment hostingEnvironment)
		{
			if (application == null)
			{
				return;
			}

			// Passing null removes the entry, so a later GetHostingEnvironment call returns null
			// again.
			if (hostingEnvironment == null)
			{
				application.Properties.Remove(Key);
			}
			else
			{
				application.Properties[Key] = hostingEnvironment;
			}
		}
	}
}
