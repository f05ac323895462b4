using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.TemplateSelectors {
	/// <summary>
	/// Implements selection of <see cref="DataTemplate" />s based on conditions.
	/// </summary>
	[ContentProperty("Conditions")]
	public class ConditionalDataTemplateSelector : DataTemplateSelector {
		/// <summary>
		/// Gets or sets the default data template.
		/// </summary>
		/// <value>The default data template.</value>
		public DataTemplate DefaultDataTemplate { get; set; }

		/// <summary>
		/// Gets the conditions.
		/// </summary>
		/// <value>The conditions.</value>
		public ObservableCollection<TemplateSelectionConditionBase> Conditions {
			get { return (_conditions); }
		}

		/// <summary>
		/// When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate" /> based on custom logic.
		/// </summary>
		/// <param name="item">The data object for which to select the template.</param>
		/// <param name="container">The data-bound object.</param>
		/// <returns>
		/// Returns a <see cref="T:System.Windows.DataTemplate" /> or null. The default value is null.
		/// </returns>
		public override DataTemplate SelectTemplate(object item, DependencyObject container) {
			// A null item skips the conditions entirely, so conditions never see null through this
			// selector.
			if (item == null) {
				return (DefaultDataTemplate);
			}
			// Conditions are tried in collection order and the first match wins, so more specific
			// conditions must come before general ones.
			foreach (TemplateSelectionConditionBase condition in _conditions) {
				// An unconfigured condition is skipped rather than evaluated, so it cannot throw
				// or match by accident.
				if (condition.IsConditionConfigured && condition.IsMatch(item)) {
					// The result may be null if the matching condition has no DataTemplate set;
					// the default is not used in that case.
					return (condition.DataTemplate);
				}
			}
			return (DefaultDataTemplate);
		}

		private readonly ObservableCollection<TemplateSelectionConditionBase> _conditions = new ObservableCollection<TemplateSelectionConditionBase>();
	}
}
