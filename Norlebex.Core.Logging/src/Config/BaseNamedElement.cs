/*
 * Configuration element with a required Name attribute, which the named collections use as each
 * element's key.
 */
using System.Configuration;

namespace Norlebex.Core.Logging.Config
{
	public class BaseNamedElement : ConfigurationElement, INamedElement
	{
		#region Properties

		[ConfigurationProperty("Name", IsRequired = true)]
		public string Name
		{
			get { return (string)this["Name"]; }
			set { this["Name"] = value; }
		}

    #endregion
	}
}
