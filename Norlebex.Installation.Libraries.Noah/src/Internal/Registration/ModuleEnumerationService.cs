/*
 * Finds the installed module whose manufacturer code and module code both match the request, and
 * returns the codes of its submodules. An office server is obtained from the injected
 * IComServerFactory and wrapped in OfficeServerCache, whose Dispose hands it back to the same
 * factory for release, so the using block frees the server on every exit path. A COMException
 * while creating the server, or finding no matching module, both yield false with a null array; a
 * match with no submodules yields true with an empty array.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Interop.Telvara.Office;
using Norlebex.Installation.Libraries.Common;
using Norlebex.Installation.Libraries.Noah.Internal.Registration.ServerFactory;

namespace Norlebex.Installation.Libraries.Noah.Internal.Registration
{
	public class ModuleEnumerationService : IModuleEnumerationService
	{
		private readonly IComServerFactory _comServerFactory;

		public ModuleEnumerationService() : this(new ComServerFactory())
		{
		}

		public ModuleEnumerationService(IComServerFactory comServerFactory)
		{
			_comServerFactory = comServerFactory.ArgumentNotNull("comServerFactory");
		}

		public bool TryGetInstalledSubModules(int manufacturerId, int moduleId, out int[] installedSubModules)
		{
			OfficeServerCache officeServerCache;
			if (!TryCreateOfficeServer(out officeServerCache))
			{
				installedSubModules = null;
				return false;
			}

			using (officeServerCache)
			{
				var submoduleIds = new List<int>();
				var modules = officeServerCache.OfficeServer.Modules;
				foreach (Module module in modules)
				{
					int moduleManufacturerId = module.Manufacturer.Code;
					int moduleLocalId = module.Code;
					if (moduleManufacturerId == manufacturerId && moduleLocalId == moduleId)
					{
						foreach (Module subModule in module.SubModules)
						{
							submoduleIds.Add(subModule.Code);
						}
						// Returns at the first match, so a later module with the same pair of
						// codes is never examined.
						installedSubModules = submoduleIds.ToArray();
						return true;
					}
				}

				installedSubModules = null;
				return false;
			}
		}

		internal bool TryCreateOfficeServer(out OfficeServerCache officeServerCache)
		{
			try
			{
				// Only a COMException from creating or initialising the server is turned into
				// false; any other exception propagates to the caller.
				officeServerCache = new OfficeServerCache(_comServerFactory.CreateAndInitializeOfficeServer(), _comServerFactory);
				return true;
			}
			catch (COMException)
			{
				officeServerCache = null;
				return false;
			}
		}

		internal sealed class OfficeServerCache : IDisposable
		{
			private readonly IComServerFactory _comServerFactory;
			public OfficeServerCtrl OfficeServer { get; private set; }

			public OfficeServerCache(OfficeServerCtrl officeServer, IComServerFactory comServerFactory)
			{
				_comServerFactory = comServerFactory.ArgumentNotNull("comServerFactory");
				OfficeServer = officeServer.ArgumentNotNull("officeServer");
			}

			public void Dispose()
			{
				_comServerFactory.ReleaseComObject(OfficeServer);
				OfficeServer = null;
			}
		}
	}
}
