/*
 * Base writer entry whose public DeserializeElement lets the writer collection read each subtype.
 */
using System.Xml;

namespace Norlebex.Core.Logging.Config.LogWriters
{
	public class LogWriterElement : BaseNamedElement
	{
		#region Methods

		public void DeserializeElement(XmlReader reader)
		{
			base.DeserializeElement(reader, false);
		}

    #endregion
	}
}
