/*
 * Installs and removes modules through a module installation server. Every public call creates its
 * own ModuleInstServerClass inside ModuleInstallationCache, initialises it, uses it, and releases
 * the COM object when the using block ends, so no server instance is shared between calls. The COM
 * module passed to InstallModule is built by ComModuleFactory against that same server instance,
 * because the category lookup reads from it.
 */
using System;
using System.Globalization;
using Interop.Telvara.Installation;
using Norlebex.Installation.Libraries.Noah.Internal.Registration.ModuleFactory;

namespace Norlebex.Installation.Libraries.Noah.Internal.Registration
{
	public class ModuleRegistrationService : IModuleRegistrationService
	{
		private readonly IComModuleFactory _comModuleFactory;

		public ModuleRegistrationService()
		{
			_comModuleFactory = new ComModuleFactory();
		}

		public void Unregister(int manufacturerId, int moduleId)
		{
			using (var moduleInstallationServer = CreateModuleInstallationServer())
			{
				// Ids outside the Int16 range throw OverflowException before the server is called;
				// the server is still released by the using block.
				moduleInstallationServer.ModuleInstallationServer.UninstallModule(
					Convert.ToInt16(manufacturerId, CultureInfo.InvariantCulture),
					Convert.ToInt16(moduleId, CultureInfo.InvariantCulture));
			}
		}

		public void RegisterNormalModule(int moduleId, INormalModuleRegistrationParameters parameters)
		{
			using (var moduleInstallationServer = CreateModuleInstallationServer())
			{
				var comModule = _comModuleFactory.CreateNormalComModule(moduleInstallationServer.ModuleInstallationServer, parameters);
				moduleInstallationServer.ModuleInstallationServer.InstallModule(parameters.ManufactorerName, comModule);
			}
		}

		public void RegisterSuperModule(int moduleId, ISuperModuleRegistrationParameters parameters)
		{
			using (var moduleInstallationServer = CreateModuleInstallationServer())
			{
				var comModule = _comModuleFactory.CreateSuperComModule(moduleInstallationServer.ModuleInstallationServer, parameters);
				moduleInstallationServer.ModuleInstallationServer.InstallModule(parameters.ManufactorerName, comModule);
			}
		}

		private static ModuleInstallationCache CreateModuleInstallationServer()
		{
			return new ModuleInstallationCache();
		}

		class ModuleInstallationCache : IDisposable
		{
			public ModuleInstServer ModuleInstallationServer { get; private set; }

			/// <summary>
			/// Initialize runs before the property is set, so callers only ever see an initialised
			/// server.
			/// </summary>
			public ModuleInstallationCache()
			{
				var moduleInstallationServer = new ModuleInstServerClass();
				moduleInstallationServer.Initialize();
				ModuleInstallationServer = moduleInstallationServer;
			}

			public void Dispose()
			{
				System.Runtime.InteropServices.Marshal.ReleaseComObject(ModuleInstallationServer);
				ModuleInstallationServer = null;
			}
		}
	}
}
