using System;
using System.Collections.Generic;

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
	}
}
