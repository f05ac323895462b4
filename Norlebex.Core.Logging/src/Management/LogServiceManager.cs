using System;
using System.Collections.Generic;
using Norlebex.Core.Logging.Infrastructure;
using Norlebex.Core.Logging.LogWriters;

namespace Norlebex.Core.Logging.Management
{
	/// <summary>
	/// Maps a category to a writer set and a severity. A pattern is a category name, or a prefix
	/// ending in '*' such as "Log.*"; the most specific matching pattern wins, and a category that
	/// none matches goes to the default writer set with the default service severity.
	/// </summary>
	public sealed class LogServiceManager
	{
		private readonly List<Assignment> _assignments = new List<Assignment>();
		private readonly LogWriterContainer _container;
		private readonly ILogFacilitiesManagerConfiguration _configuration;
		private readonly ICategoryNameAdjuster _categoryNameAdjuster;
		private string _defaultLogWriterSet;

		public LogServiceManager(LogWriterContainer container, ILogFacilitiesManagerConfiguration configuration,
			ICategoryNameAdjuster categoryNameAdjuster)
		{
			_container = container;
			_configuration = configuration;
			_categoryNameAdjuster = categoryNameAdjuster;
		}

		public void RegisterDefaultAssignment(string logWriterSet)
		{
			_defaultLogWriterSet = logWriterSet;
		}

		public void RegisterAssignment(string categoryPattern, string logWriterSet, LogSeverity? severity)
		{
			_assignments.Add(new Assignment(categoryPattern, logWriterSet, severity));
		}

		/// <summary>
		/// The severity is the service's own (or the default), lowered to the global minimal
		/// severity; Off, the default minimal severity, therefore lowers nothing. With logging
		/// disabled the writer writes nothing and the severity is Off.
		/// </summary>
		public ILogWriter ResolveLogWriter(string category, out LogSeverity severity, out string adjustedCategory)
		{
			adjustedCategory = _categoryNameAdjuster.AdjustCategoryName(category);

			if (!_configuration.IsLoggingEnabled)
			{
				severity = LogSeverity.Off;
				return new MultiLogWriter();
			}

			Assignment match = null;
			foreach (var assignment in _assignments)
			{
				if (assignment.Matches(adjustedCategory) && (match == null || assignment.Specificity > match.Specificity))
					match = assignment;
			}

			severity = (match == null ? null : match.Severity) ?? _configuration.DefaultServiceSeverity;
			if (_configuration.MinimalSeverity < severity)
				severity = _configuration.MinimalSeverity;

			return _container.GetOrCreateLogWriter(match == null ? _defaultLogWriterSet : match.LogWriterSet);
		}

		private sealed class Assignment
		{
			private readonly string _pattern;
			private readonly bool _isPrefix;

			public Assignment(string pattern, string logWriterSet, LogSeverity? severity)
			{
				_isPrefix = pattern.EndsWith("*", StringComparison.Ordinal);
				_pattern = _isPrefix ? pattern.Substring(0, pattern.Length - 1) : pattern;
				LogWriterSet = logWriterSet;
				Severity = severity;
			}

			public string LogWriterSet { get; private set; }

			public LogSeverity? Severity { get; private set; }

			/// <summary>
			/// A longer prefix is more specific; a full name beats any prefix that matches it.
			/// </summary>
			public int Specificity
			{
				get { return _isPrefix ? _pattern.Length : _pattern.Length + 1; }
			}

			public bool Matches(string category)
			{
				return _isPrefix
					? category.StartsWith(_pattern, StringComparison.Ordinal)
					: string.Equals(category, _pattern, StringComparison.Ordinal);
			}
		}
	}
}
