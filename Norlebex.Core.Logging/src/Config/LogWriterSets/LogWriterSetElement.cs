/*
 * Named log writer set whose child Assignments collection lists writers with severities; services
 * and DefaultLogWriterSet refer to the set by this name.
 */
using System.Configuration;

namespace Norlebex.Core.Logging.Config.LogWriterSets
{
	public class LogWriterSetElement : BaseNamedElement
	{
		#region Properties

		[ConfigurationProperty("Assignments")]
		[ConfigurationCollection(typeof(LogWriterAssignmentElementCollection), AddItemName = "LogWriterAssignment")]
		public LogWriterAssignmentElementCollection Assignments
		{
			get { return (LogWriterAssignmentElementCollection)this["Assignments"]; }
		}

    #endregion
	}
}
