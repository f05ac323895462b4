/*
 * Unkeyed configuration collection of the log writer assignments inside one writer set, exposed as
 * IEnumerable through GenericEnumerator.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

namespace Norlebex.Core.Logging.Config.LogWriterSets
{
	public class LogWriterAssignmentElementCollection :
		ConfigurationElementCollection, IEnumerable<LogWriterAssignmentElement>
	{
		#region Properties

		public LogWriterAssignmentElement this[int index]
		{
			get { return (LogWriterAssignmentElement)BaseGet(index); }
			set
			{
				// Setting an index replaces whatever element is already there.
				if (BaseGet(index) != null)
					BaseRemoveAt(index);
				BaseAdd(index, value);
			}
		}

    #endregion

    #region Methods

		protected override ConfigurationElement CreateNewElement()
		{
			return new LogWriterAssignmentElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			if (element is LogWriterAssignmentElement)
			{
				// Assignments carry no name, so the element instance itself serves as the key.
				return element;
			}
			else
			{
				throw new ArgumentException("The specified element is not of expected type");
			}
		}

		public void Add(LogWriterAssignmentElement element)
		{
			// Unlike the named collections, this calls BaseAdd without asking it to throw on an
			// existing key.
			BaseAdd(element);
		}

    #endregion

    #region IEnumerable Members

		IEnumerator<LogWriterAssignmentElement> IEnumerable<LogWriterAssignmentElement>.GetEnumerator()
		{
			var enumerator = GetEnumerator();
			return new Common.GenericEnumerator<LogWriterAssignmentElement>(enumerator);
		}

    #endregion
	}
}
