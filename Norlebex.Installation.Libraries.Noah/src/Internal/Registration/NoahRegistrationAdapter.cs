/*
 * Registers and unregisters modules, making sure each call into the underlying COM services runs
 * on a single-threaded apartment thread. When the calling thread is already STA the work runs
 * directly; otherwise it is handed to CrossThreadRunner.RunInSTA. Registration is passed unchanged
 * to IModuleRegistrationService, while unregistering a super module first asks
 * IModuleEnumerationService for its installed submodules.
 */
using Norlebex.Installation.Libraries.Common;
using Norlebex.Installation.Libraries.Common.Threading;

namespace Norlebex.Installation.Libraries.Noah.Internal.Registration
{
	public class NoahRegistrationAdapter : INoahRegistrationAdapter
	{
		private readonly IModuleRegistrationService _moduleRegistrationService;
		private readonly IModuleEnumerationService _moduleEnumerationService;

		public NoahRegistrationAdapter()
			: this(new ModuleRegistrationService(), new ModuleEnumerationService())
		{
		}

		internal NoahRegistrationAdapter(IModuleRegistrationService registrationService, IModuleEnumerationService moduleEnumerationService)
		{
			_moduleRegistrationService = registrationService.ArgumentNotNull("registrationService");
			_moduleEnumerationService = moduleEnumerationService.ArgumentNotNull("moduleEnumerationService");
		}

		public void RegisterNormalModule(int moduleId, INormalModuleRegistrationParameters parameters)
		{
			if (IsSTAThread())
			{
				DoNormalModuleRegistration(moduleId, parameters);
			}
			else
			{
				CrossThreadRunner.RunInSTA(() => DoNormalModuleRegistration(moduleId, parameters));
			}
		}

		public void RegisterSuperModule(int superModuleId, ISuperModuleRegistrationParameters parameters)
		{
			if (IsSTAThread())
			{
				DoSuperModuleRegistration(superModuleId, parameters);
			}
			else
			{
				CrossThreadRunner.RunInSTA(() => DoSuperModuleRegistration(superModuleId, parameters));
			}
		}

		public void UnregisterNormalModule(int manufacturerId, int moduleId)
		{
			UnregisterInternal(manufacturerId, moduleId, false);
		}

		public void UnregisterSuperModule(int manufacturerId, int moduleId)
		{
			UnregisterInternal(manufacturerId, moduleId, true);
		}

		public bool IsSTAThread()
		{
			return ThreadingHelper.IsSTAThread();
		}

		public int CalculateNoahModuleId(int manufacturerId, int moduleId)
		{
			// Packs the manufacturer id into the upper 16 bits and the module id into the lower
			// 16, each first cut to its low 16 bits. For example, manufacturer 5 and module 3 give
			// (5 << 16) | 3 = 327683. A manufacturer id of 0x8000 or more sets the top bit and
			// makes the result negative.
			return ((ushort)manufacturerId << 16) | (ushort)moduleId;
		}

		private void UnregisterInternal(int manufacturerId, int moduleId, bool checkForSubmodules)
		{
			if (IsSTAThread())
			{
				DoUnregistration(manufacturerId, moduleId, checkForSubmodules);
			}
			else
			{
				CrossThreadRunner.RunInSTA(() => DoUnregistration(manufacturerId, moduleId, checkForSubmodules));
			}
		}

		private void DoNormalModuleRegistration(int moduleId, INormalModuleRegistrationParameters parameters)
		{
			_moduleRegistrationService.RegisterNormalModule(moduleId, parameters);
		}

		private void DoSuperModuleRegistration(int superModuleId, ISuperModuleRegistrationParameters parameters)
		{
			_moduleRegistrationService.RegisterSuperModule(superModuleId, parameters);
		}

		private void DoUnregistration(int manufacturerId, int moduleId, bool checkForSubmodules)
		{
			if (checkForSubmodules)
			{
				int[] installedSubModules;
				// The super module is kept when enumeration fails, including when it is not found,
				// or when any submodule is still installed; only an empty submodule list lets it
				// be removed.
				if (!_moduleEnumerationService.TryGetInstalledSubModules(manufacturerId, moduleId, out installedSubModules) || installedSubModules.Length > 0)
				{
					return;
				}
			}
			_moduleRegistrationService.Unregister(manufacturerId, moduleId);
		}
	}
}
