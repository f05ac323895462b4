using System;
using System.Windows;
using System.Windows.Controls;

namespace Norlebex.Core.Presentation.TemplateSelectors {
	/// <summary>
	/// Implements a condition based on a type comparison.
	/// </summary>
	public class TypeCondition : TemplateSelectionConditionBase {
		/// <summary>
		/// Initializes a new instance of the <see cref="TypeCondition"/> class.
		/// </summary>
		public TypeCondition() {
			// The default accepts derived types. Setting this to false requires the runtime type
			// to equal ObjectType exactly.
			IsSubclassValid = true;
		}

		/// <summary>
		/// Gets or sets the type of the object to compare with.
		/// </summary>
		/// <value>The type of the object.</value>
		public Type ObjectType { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether a data object type which is a subclass of the specified type should be evaluated as
		/// match. Default is <c>true</c>.
		/// </summary>
		/// <value><c>true</c> if a data object type which is a subclass of the specified type should be evaluated as
		/// match; otherwise, <c>false</c> if only a match is allowed for the same type.</value>
		public bool IsSubclassValid { get; set; }

		/// <summary>
		/// Determines whether the specified data object matches the condition.
		/// </summary>
		/// <param name="dataObject">The data object.</param>
		/// <returns>
		///   <c>true</c> if the data object matches the condition; otherwise, <c>false</c>.
		/// </returns>
		public override bool IsMatch(object dataObject) {
			if (dataObject == null || ObjectType == null) {
				return (false);
			}

			Type type = dataObject.GetType();
			// IsAssignableFrom also accepts interface implementations. For example, with
			// ObjectType set to IList, a List<int> matches whenever subclasses are allowed.
			return ((type == ObjectType) || (IsSubclassValid && ObjectType.IsAssignableFrom(type)));
		}

		/// <summary>
		/// Gets a value indicating whether the condition is configured.
		/// </summary>
		/// <value><c>true</c> if all necessary settings are configured; otherwise, <c>false</c>.</value>
		public override bool IsConditionConfigured {
			get { return (ObjectType != null); }
		}
	}
}
