/*
 * Data contract for everything read from or written to a registration configuration file. Only
 * ManufacturerId and ModuleId are required, so deserialisation fails if either is missing. Any
 * other member absent from the file keeps its default of null, zero or Guid.Empty. The parameter
 * classes call ToList on CanMakes and CanShows, and the super module class also does so on
 * Submodules, so those sequences must be present.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Norlebex.Installation.Libraries.Common.DataTypes;

namespace Norlebex.Installation.Libraries.Noah
{
	[DataContract(Namespace = "http://schemas.hearing-vendor.example/installation/noahregistration")]
	public class NoahRegistrationParameters
	{
		[DataMember(IsRequired = true)]
		public int ManufacturerId;

		[DataMember]
		public string ManufacturerName;

		[DataMember]
		public Guid ManufacturerGuid;

		[DataMember]
		public Guid? ProductGuid;

		[DataMember(IsRequired = true)]
		public int ModuleId;

		[DataMember]
		public string ModuleName;

		[DataMember]
		public string LogoDllPath;

		[DataMember]
		public string ModuleCategory;

		[DataMember]
		public string Distributor;

		[DataMember]
		public string ProductFamily;
		
		[DataMember]
		public int SuperModuleId;

		[DataMember]
		public string SuperModuleName;

		[DataMember]
		public string SuperLogoDllPath;

		[DataMember]
		public IEnumerable<int> Submodules;

		[DataMember]
		public string HelpFileName;

		[DataMember]
		public string ModuleDirectory;

		[DataMember]
		public int LegacyNoahModuleId;

		[DataMember]
		public IEnumerable<CanMake> CanMakes;

		[DataMember]
		public IEnumerable<CanShow> CanShows;
	}
}
