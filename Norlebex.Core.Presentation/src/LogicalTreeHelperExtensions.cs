using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace Norlebex.Core.Presentation
{
	/// <summary>
	/// Extensions to support iteration of logical trees.
	/// </summary>
	/// <seealso cref="System.Windows.LogicalTreeHelper"/>
	public static class LogicalTreeHelperExtensions
	{
		/// <summary>
		/// Walks a logical tree upwards and returns the first logical ancestor of a specific type.
		/// </summary>
		/// <typeparam name="T">The logical control type.</typeparam>
		/// <param name="dependencyObject">The dependency object to start the search.</param>
		/// <returns>Returns a logical element of the specified type if found or null.</returns>
		/// <remarks>
		/// The dependency object itself will not be checked.
		/// </remarks>
		/// <seealso cref="LogicalTreeHelper.GetParent"/>
		public static T FindLogicalAncestor<T> (this DependencyObject dependencyObject) where T : class
		{
			// There is no null check here, unlike FindTopMostLogicalAncestor. The start element is
			// skipped because the loop moves to the parent before testing the type.
			var current = dependencyObject;
			do
			{
				current = LogicalTreeHelper.GetParent (current);
			}
			while (current != null && !(current is T));
			return current as T;
		}

		/// <summary>
		/// Walks a logical tree upwards and returns the highest ancestor of a specific type.
		/// </summary>
		/// <typeparam name="T">The logical control type.</typeparam>
		/// <param name="dependencyObject">The dependency object to start the search.</param>
		/// <returns>Returns the logical element of the highest specified type in the hierarchy or null. </returns>
		/// <remarks>The returned element might not be the direct parent of the dependency object. The dependency object itself will not be checked.</remarks>
		/// <seealso cref="LogicalTreeHelper.GetParent"/>
		public static T FindTopMostLogicalAncestor<T> (this DependencyObject dependencyObject) where T : DependencyObject
		{
			Guard.ArgumentNotNull (dependencyObject, "dependencyObject");
			var current = dependencyObject;
			var foundObject = default (T);
			// Walks all the way to the root and keeps overwriting, so the last match, the one
			// nearest the root, wins. With A > B > C where A and B are both T, calling it from C
			// returns A.
			do
			{
				current = LogicalTreeHelper.GetParent (current);
				var matchingObject = current as T;
				if (matchingObject != null)
				{
					foundObject = matchingObject;
				}
			}
			while (current != null);

			return foundObject;
		}

		/// <summary>
		/// Returns the logical children that match the specified type.
		/// </summary>
		/// <typeparam name="T">The logical control type.</typeparam>
		/// <param name="dependencyObject">The dependency object.</param>
		/// <param name="allChildrenInHierarchy">Specify <c>True</c> to return all children in the logical hierarchy or only direct ones.</param>
		/// <returns>This function returns an empty enumeration if no child of the specified type could be found.</returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="dependencyObject"/> is null.</exception>
		/// <seealso cref="LogicalTreeHelper.GetChildren"/>
		public static IEnumerable<T> GetLogicalChildren<T> (this DependencyObject dependencyObject, bool allChildrenInHierarchy) where T : DependencyObject
		{
			Guard.ArgumentNotNull (dependencyObject, "dependencyObject");
			// The untyped walk can yield non-DependencyObject items such as strings, which the
			// type test filters out.
			foreach (var child in GetLogicalChildren (dependencyObject, allChildrenInHierarchy))
			{
				var matchingChild = child as T;
				if (matchingChild != null)
				{
					yield return matchingChild;
				}
			}
		}

		private static IEnumerable GetLogicalChildren (this DependencyObject dependencyObject, bool allChildrenInHierarchy)
		{
			// Direct children come straight from LogicalTreeHelper without copying. Otherwise the
			// whole subtree is collected into a list first.
			if (!allChildrenInHierarchy)
			{
				return LogicalTreeHelper.GetChildren (dependencyObject);
			}

			var returnValues = new List<object> ();
			GetAllLogicalChildren (dependencyObject, returnValues);
			return returnValues;
		}

		/// <summary>
		/// Get the children of a dependency object and all its dependent children.
		/// </summary>
		/// <param name="dependencyObject">The dependency object.</param>
		/// <param name="returnValues">The return values.</param>
		private static void GetAllLogicalChildren (DependencyObject dependencyObject, ICollection<object> returnValues)
		{
			// Depth-first pre-order: each child is added before its own descendants. Children that
			// are not DependencyObjects are included but not descended into.
			foreach (var child in LogicalTreeHelper.GetChildren (dependencyObject))
			{
				returnValues.Add (child);

				var dependencyChild = child as DependencyObject;
				if (dependencyChild != null)
				{
					GetAllLogicalChildren (dependencyChild, returnValues);
				}
			}
		}
	}
}
