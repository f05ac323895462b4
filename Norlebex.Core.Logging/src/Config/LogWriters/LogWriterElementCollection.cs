/*
 * Writer collection that picks the element subtype from the XML tag of each child element not
 * otherwise recognised. It reads that element and adds it keyed by Name.
 */
using System.Xml;

namespace Norlebex.Core.Logging.Config.LogWriters
{
	public class LogWriterElementCollection :
		BaseNamedElementCollection<LogWriterElement>
	{
		#region Methods

		protected override bool OnDeserializeUnrecognizedElement(string elementName, XmlReader reader)
		{
			LogWriterElement element = null;

			if (elementName == FileLogWriterElement.ElementName)
			{
				element = new FileLogWriterElement();
			}
			else if (elementName == TraceLogWriterElement.ElementName)
			{
				element = new TraceLogWriterElement();
			}
			else if (elementName == ConsoleLogWriterElement.ElementName)
			{
				element = new ConsoleLogWriterElement();
			}
			else if (elementName == EventLogWriterElement.ElementName)
			{
				element = new EventLogWriterElement();
			}
			else
			{
				return base.OnDeserializeUnrecognizedElement(elementName, reader);
			}

			// The subtype must read its own attributes before it is added, because BaseAdd keys it
			// by Name.
			element.DeserializeElement(reader);
			base.BaseAdd(element);

			return true;
		}

    #endregion
	}
}
