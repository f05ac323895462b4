using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Norlebex.Core.Presentation.TemplateSelectors {
	/// <summary>
	/// Implements a condition based on a type and property comparison.
	/// </summary>
	public class TypePropertyCondition : TypeCondition {
		/// <summary>
		/// Gets or sets the property of the object to compare with.
		/// </summary>
		/// <value>The property of the object.</value>
		public string Property { get; set; }

		/// <summary>
		/// Gets or sets the value of the property to compare with.
		/// </summary>
		/// <value>The property value.</value>
		public object Value { get; set; }

		/// <summary>
		/// Determines whether the specified data object matches the condition.
		/// </summary>
		/// <param name="dataObject">The data object.</param>
		/// <returns>
		///   <c>true</c> if the data object matches the condition; otherwise, <c>false</c>.
		/// </returns>
		public override bool IsMatch(object dataObject) {
			// Without a property name the condition never matches, regardless of type.
			if (string.IsNullOrEmpty(Property)) {
				return (false);
			}
			// The type filter applies only when ObjectType is set; without it, any object that has
			// the named property is tested.
			if (base.IsConditionConfigured) {
				bool isTypeMatch = base.IsMatch(dataObject);
				if (!isTypeMatch) {
					return (false);
				}
			}
			if (dataObject == null) {
				return (false);
			}
			// The lookup finds only public instance or static properties by exact name. An
			// ambiguous overload throws AmbiguousMatchException.
			PropertyInfo dataProperty = dataObject.GetType().GetProperty(Property);
			if (dataProperty == null) {
				return (false);
			}
			object dataPropertyValue = dataProperty.GetValue(dataObject, null);
			// object.Equals compares boxed values by value, so an int 5 does not equal a long 5. A
			// null Value matches a property that returns null.
			return (object.Equals(dataPropertyValue, Value));
		}

		/// <summary>
		/// Gets a value indicating whether the condition is configured.
		/// </summary>
		/// <value><c>true</c> if all necessary settings are configured; otherwise, <c>false</c>.</value>
		public override bool IsConditionConfigured {
			// This ignores ObjectType, so the condition is active with a property name alone.
			get { return ((!string.IsNullOrEmpty(Property))); }
		}
	}
}
