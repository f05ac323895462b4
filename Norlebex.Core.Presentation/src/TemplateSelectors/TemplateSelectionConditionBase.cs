using System.Windows;
using System.Windows.Controls;

namespace Norlebex.Core.Presentation.TemplateSelectors {
	/// <summary>
	/// A base class for condition which decide which <see cref="DataTemplate"/> is applicable.
	/// </summary>
	public abstract class TemplateSelectionConditionBase {
		/// <summary>
		/// Gets or sets the <see cref="DataTemplate"/> to be used if the condition is matching.
		/// </summary>
		/// <value>The data template.</value>
		public DataTemplate DataTemplate { get; set; }

		/// <summary>
		/// Determines whether the specified data object matches the condition.
		/// </summary>
		/// <param name="dataObject">The data object.</param>
		/// <returns>
		///   <c>true</c> if the data object matches the condition; otherwise, <c>false</c>.
		/// </returns>
		public abstract bool IsMatch(object dataObject);

		/// <summary>
		/// Gets a value indicating whether the condition is configured.
		/// </summary>
		/// <value><c>true</c> if all necessary settings are configured; otherwise, <c>false</c>.</value>
		public abstract bool IsConditionConfigured { get; }
	}
}
