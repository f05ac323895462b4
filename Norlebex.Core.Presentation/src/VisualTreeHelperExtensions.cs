using System.Windows;
using System.Windows.Media;

namespace Norlebex.Core.Presentation
{
	/// <summary>
	/// Extensions to support iteration of visual trees.
	/// </summary>
	/// <seealso cref="System.Windows.Media.VisualTreeHelper"/>
	public static class VisualTreeHelperExtensions
	{
		/// <summary>
		/// Walks a visual tree upwards and returns the first visual ancestor of a specific type, or null.
		/// The dependency object itself is not checked.
		/// </summary>
		public static T FindVisualAncestor<T> (this DependencyObject dependencyObject) where T : class
		{
			var current = dependencyObject;
			do
			{
				current = VisualTreeHelper.GetParent (current);
			}
			while (current != null && !(current is T));
			return current as T;
		}
	}
}
