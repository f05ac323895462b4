using System.Windows;
using System.Windows.Controls;

namespace Norlebex.Core.Presentation.TemplateSelectors {
	/// <summary>
	/// Implements a condition based on a value comparison.
	/// </summary>
	public class ValueCondition : TemplateSelectionConditionBase {
		/// <summary>
		/// Gets or sets the value to compare with.
		/// </summary>
		/// <value>The value.</value>
		public object Value { get; set; }

		/// <summary>
		/// Determines whether the specified data object matches the condition.
		/// </summary>
		/// <param name="dataObject">The data object.</param>
		/// <returns>
		///   <c>true</c> if the data object matches the condition; otherwise, <c>false</c>.
		/// </returns>
		public override bool IsMatch(object dataObject) {
			// The comparison uses exact Equals semantics with no type conversion. A null Value
			// matches a null item, but the selector never passes null.
			return (object.Equals(Value, dataObject));
		}

		/// <summary>
		/// Gets a value indicating whether the condition is configured.
		/// </summary>
		/// <value><c>true</c> if all necessary settings are configured; otherwise, <c>false</c>.</value>
		public override bool IsConditionConfigured {
			get { return (true); }
		}
	}
}
