using System;

namespace Norlebex.Core.Logging
{
	/// <summary>Log categories named after types: the type's full name, followed by an instance id where one is given.</summary>
	public static class LogCategoryExtensions
	{
		public static string AsLogCategory(this Type type)
		{
			return Guard.ArgumentNotNull(type, "type").FullName;
		}

		public static string AsLogCategory(this Type type, object id)
		{
			return Format.Invariant("{0}.{1}", type.AsLogCategory(), id);
		}
	}
}
