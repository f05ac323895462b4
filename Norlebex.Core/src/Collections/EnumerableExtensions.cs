using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlebex.Core.Collections
{
	public static class EnumerableExtensions
	{
		/// <summary>Runs the action on every item, in order.</summary>
		public static void Foreach<T>(this IEnumerable<T> items, Action<T> action)
		{
			Guard.ArgumentNotNull(action, "action");
			foreach (var item in Guard.ArgumentNotNull(items, "items"))
			{
				action(item);
			}
		}

		/// <summary>True for null and for a sequence without items (an empty string among them).</summary>
		public static bool IsNullOrEmpty<T>(this IEnumerable<T> items)
		{
			return items == null || !items.Any();
		}
	}
}
