/*
 * Generic collection of configuration elements that carry a Name. The base
 * ConfigurationElementCollection stores them keyed by Name and builds new TElement instances while
 * reading configuration. GenericEnumerator exposes the collection as IEnumerable<TElement>, and
 * lookups by name or index cast the stored element to TElement.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

namespace Norlebex.Core.Logging.Config
{
	public class BaseNamedElementCollection<TElement> :
		ConfigurationElementCollection, IEnumerable<TElement>
		where TElement : ConfigurationElement, INamedElement, new()
	{
		#region Properties

		public TElement this[string name]
		{
			get { return (TElement)BaseGet(name); }
		}

		public TElement this[int index]
		{
			get { return (TElement)BaseGet(index); }
			set
			{
				// The index setter replaces: any element at that position is removed before the
				// new one is inserted at the same index.
				if (BaseGet(index) != null)
					BaseRemoveAt(index);
				BaseAdd(index, value);
			}
		}

    #endregion

    #region Methods

		protected override ConfigurationElement CreateNewElement()
		{
			return new TElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			if (element is TElement)
			{
				var cast = (TElement)element;
				return cast.Name;
			}
			else
			{
				throw new ArgumentException("The specified element is not of expected type");
			}
		}

		public void Add(TElement element)
		{
			// Passing true asks the base class to throw if an element with the same Name key is
			// already present.
			BaseAdd(element, true);
		}

    #endregion

    #region IEnumerable Members

		IEnumerator<TElement> IEnumerable<TElement>.GetEnumerator()
		{
			var enumerator = GetEnumerator();
			return new Common.GenericEnumerator<TElement>(enumerator);
		}

    #endregion
	}
}
