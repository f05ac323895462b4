/*
 * A model node without a schema that keeps whatever properties are set on it in an in-memory list.
 * SetProperty replaces an existing property that matches by name or by id, while RemoveProperty
 * matches by name only. The node reports no property infos and treats every child key as fully
 * compatible, creating plain GenericModelNode children. Any selector or hint it receives is
 * wrapped in a GenericModelNodeSelector.
 */
using System.Collections.Generic;
using System.Linq;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services.Conflicts;
using Norlebex.ModelFramework.Services.Control;

namespace Norlebex.ModelFramework.Services
{
	public class GenericModelNode : IModelNode, ICustomSelectorAware
	{
		private readonly List<INamedProperty> _properties = new List<INamedProperty>();

		public GenericModelNode(IKey key)
		{
			Key = key;
		}

		public IKey Key { get; private set; }

		public IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
		{
			// Ignores the selector and returns the internal list itself rather than a copy.
			return _properties;
		}

		public void SetProperty(INamedProperty namedProperty)
		{
			string namedPropertyName = namedProperty.Name;
			int? namedPropertyId = namedProperty.Id;

			// Matches on name or id. For example, an existing property with Name "A" and Id 1 is
			// replaced when one with Name "B" and Id 1 is set. Only the first match is removed,
			// and the new property is appended at the end, so its position can change.
			INamedProperty existingProperty = _properties.FirstOrDefault(prop =>
			                                                              (namedPropertyName != null && prop.Name != null && prop.Name == namedPropertyName) || (namedPropertyId != null && prop.Id != null && prop.Id.Value == namedPropertyId.Value));
			if (existingProperty != null)
			{
				_properties.Remove(existingProperty);
			}
			_properties.Add(namedProperty);
		}

		public IModelNode CreateChild(string paramName, int? paramId, IKey key, out KeyCompatibility keyModified)
		{
			// The key is always reported as fully compatible, and the child receives the key as
			// given.
			keyModified = KeyCompatibility.Full;
			return new GenericModelNode(key);
		}

		public IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
		{
			// Returns null rather than an empty list, so any caller that enumerates the result
			// must check for null.
			return null;
		}

		public ICustomSelector TranslateCustomSelector(ICustomSelector parentCustomSelector)
		{
			return new GenericModelNodeSelector(parentCustomSelector);
		}

		public ICustomSelector InterpretCustomSelector(IModelHint modelHint, IConflictList conflicts)
		{
			return new GenericModelNodeSelector(modelHint);
		}

		public void RemoveProperty(string propertyName)
		{
			// Matches by name only; a null propertyName never matches, so nothing is removed.
			INamedProperty existingProperty = _properties.FirstOrDefault(prop =>
			                                                              (propertyName != null && prop.Name != null && prop.Name == propertyName));
			if (existingProperty != null)
			{
				_properties.Remove(existingProperty);
			}
		}
	}
}
