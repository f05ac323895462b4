/*
 * Read-only view of the fields a super module registration needs, copied once from
 * NoahRegistrationParameters in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Norlebex.Installation.Libraries.Common.DataTypes;

namespace Norlebex.Installation.Libraries.Noah
{
	public class SuperModuleRegistrationParameters : ISuperModuleRegistrationParameters
	{
		public string ManufactorerName { get; private set; }
		public int ManufacturerId { get; private set; }
		public string ModuleGuid { get; private set; }
		public string ModuleCategory { get; private set; }
		public string LogoPath { get; private set; }
		public int ModuleId { get; private set; }
		public string SuperModuleName { get; private set; }
		public ICollection<int> SubmoduleIds { get; private set; }
		public List<CanMake> CanMakes { get; private set; }
		public List<CanShow> CanShows { get; private set; }

		public SuperModuleRegistrationParameters(NoahRegistrationParameters taskParameters)
		{
			ManufactorerName = taskParameters.ManufacturerName;
			ManufacturerId = taskParameters.ManufacturerId;
			ModuleGuid = taskParameters.ManufacturerGuid.ToString();
			ModuleCategory = taskParameters.ModuleCategory;
			// The super module's own id, name and logo come from the Super-prefixed fields, while
			// manufacturer, GUID and category are shared with the normal module settings.
			ModuleId = taskParameters.SuperModuleId;
			SuperModuleName = taskParameters.SuperModuleName;
			LogoPath = taskParameters.SuperLogoDllPath;
			// Submodules, CanMakes and CanShows must all be present, because ToList throws
			// ArgumentNullException on a null sequence. An empty Submodules list is allowed and
			// registers the super module without submodules.
			SubmoduleIds = taskParameters.Submodules.ToList();
			CanMakes = taskParameters.CanMakes.ToList();
			CanShows = taskParameters.CanShows.ToList();
		}
	}
}
