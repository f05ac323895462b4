using System;
using System.Windows;
using System.Windows.Controls;

namespace Norlebex.Core.Presentation.TemplateSelectors {
	/// <summary>
	/// Implements a condition that checks for a property to an enumeration type.
	/// </summary>
	public sealed class IsEnumCondition : TemplateSelectionConditionBase {
		/// <summary>
		/// Determines whether the specified data object matches the condition.
		/// </summary>
		/// <param name="dataObject">The data object.</param>
		/// <returns>
		///   <c>true</c> if the data object matches the condition; otherwise, <c>false</c>.
		/// </returns>
		public override bool IsMatch(object dataObject) {
			if (dataObject == null) {
				return (false);
			}
			Type type = dataObject.GetType();
			// The check looks at the runtime type of the value itself, so a boxed enum value
			// matches while a nullable holding no value never arrives here.
			return (type.IsEnum);
		}

		/// <summary>
		/// Gets a value indicating whether the condition is configured.
		/// </summary>
		/// <value><c>true</c> if all necessary settings are configured; otherwise, <c>false</c>.</value>
		public override bool IsConditionConfigured {
			// This condition needs no settings, so it is always active once it is added to the
			// selector.
			get { return (true); }
		}
	}
}
