// Stand-in for Microsoft.Owin.PathString (Microsoft.Owin, not served): a request path prefix that
// the static-file middleware match requests against.
using System;

namespace Microsoft.Owin
{
	public struct PathString
	{
		private readonly string _value;

		public PathString(string value)
		{
			if (!string.IsNullOrEmpty(value) && value[0] != '/')
			{
				throw new ArgumentException("The path in 'value' must start with '/'.", "value");
			}
			_value = value;
		}

		/// <summary>
		/// Matches whole segments: "/a" matches "/a" and "/a/b", not "/ab"; the rest of the path is handed out.
		/// </summary>
		internal bool Matches(string path, out string remainder)
		{
			var value = _value ?? "";
			remainder = null;
			if (!path.StartsWith(value, StringComparison.OrdinalIgnoreCase)
				|| (path.Length > value.Length && value.Length > 0 && path[value.Length] != '/'))
			{
				return false;
			}
			remainder = path.Substring(value.Length);
			return true;
		}
	}
}
