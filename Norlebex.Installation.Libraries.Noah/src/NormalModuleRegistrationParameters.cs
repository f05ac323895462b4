/*
 * Read-only view of the fields a normal module registration needs, copied once from
 * NoahRegistrationParameters in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Norlebex.Installation.Libraries.Common.DataTypes;

namespace Norlebex.Installation.Libraries.Noah
{
	public class NormalModuleRegistrationParameters : INormalModuleRegistrationParameters
	{
		public string ManufactorerName { get; private set; }
		public int ManufacturerId { get; private set; }
		public string ModuleGuid { get; private set; }
		public string ModuleCategory { get; private set; }
		public string LogoPath { get; private set; }
		public int ModuleId { get; private set; }
		public string ModuleName { get; private set; }
		public string HelpFile { get; private set; }
		public string UnInstallGuid { get; private set; }
		public List<CanMake> CanMakes { get; private set; }
		public List<CanShow> CanShows { get; private set; }

		public NormalModuleRegistrationParameters(NoahRegistrationParameters taskParameters)
		{
			ManufactorerName = taskParameters.ManufacturerName;
			ManufacturerId = taskParameters.ManufacturerId;
			// The module GUID is taken from ManufacturerGuid and the uninstall GUID from
			// ProductGuid; Guid.ToString gives the form without braces, and ComModuleFactory adds
			// the braces.
			ModuleGuid = taskParameters.ManufacturerGuid.ToString();
			ModuleCategory = taskParameters.ModuleCategory;
			ModuleId = taskParameters.ModuleId;
			ModuleName = taskParameters.ModuleName;
			HelpFile = taskParameters.HelpFileName;
			UnInstallGuid = taskParameters.ProductGuid.ToString();
			LogoPath = taskParameters.LogoDllPath;
			// ToList copies the sequences, so later changes to the source do not reach these
			// lists; it throws ArgumentNullException if CanMakes or CanShows was absent from the
			// configuration.
			CanMakes = taskParameters.CanMakes.ToList();
			CanShows = taskParameters.CanShows.ToList();
		}
	}
}
