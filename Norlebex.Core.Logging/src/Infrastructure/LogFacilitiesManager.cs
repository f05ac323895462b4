/*
 * Central logging manager. It holds the global settings, owns a LogWriterContainer for writers and
 * writer sets, and owns a LogServiceManager that maps service categories to writer sets. The
 * constructor passes itself to both of them, so the registration methods simply forward. Resolving
 * a category yields a NamedLogWriter that filters by the severity the service manager picked.
 */
using System;
using Norlebex.Core.Logging.LogWriters;
using Norlebex.Core.Logging.Management;

namespace Norlebex.Core.Logging.Infrastructure
{
	public sealed class LogFacilitiesManager : ILogFacilitiesManager, ILogFolderProvider
	{
		private readonly ICategoryNameAdjuster _categoryNameAdjuster;
		private readonly LogServiceManager _logServiceManager;
		private readonly LogWriterContainer _container;
		private bool _disposed;

		public LogFacilitiesManager(string logFolder, ICategoryNameAdjuster categoryNameAdjuster)
		{
			_categoryNameAdjuster = categoryNameAdjuster.ArgumentNotNull("categoryNameAdjuster");
			logFolder.ArgumentNotNullOrEmpty("logFolder");

			LogFolder = logFolder;

			_container = new LogWriterContainer(this, this);
			_logServiceManager = new LogServiceManager(_container, this, _categoryNameAdjuster);

			//Configure with default values.
			MinimalSeverity = LogSeverity.Off;
			// The constructor default here is Debug, while the configuration section defaults this
			// setting to Info.
			DefaultServiceSeverity = LogSeverity.Debug;
			IsLoggingEnabled = true;
		}

		#region IMasterLogWriter Members

		public INamedLogWriter ResolveNamedLogWriter(string categoryName)
		{
			string adjustedCategory;
			LogSeverity severity;
			// The service manager supplies the writer, the adjusted category and the severity
			// together; each call creates a new wrapper.
			ILogWriter writer = _logServiceManager.ResolveLogWriter(categoryName, out severity, out adjustedCategory);

			return new NamedLogWriter(writer, adjustedCategory, severity);
		}

    #endregion

    #region ILogFacilitiesManager Members

		public string LogFolder { get; private set; }

		public bool IsLoggingEnabled { get; set; }

		public LogSeverity DefaultServiceSeverity { get; set; }

		public LogSeverity MinimalSeverity { get; set; }

		public void RegisterDefaultAssignment(string defaultLogWriterName)
		{
			_logServiceManager.RegisterDefaultAssignment(defaultLogWriterName);
		}

		public void RegisterAssignment(string logServiceCategoryPattern, string logWriterName, LogSeverity? serviceSeverity)
		{
			_logServiceManager.RegisterAssignment(logServiceCategoryPattern, logWriterName, serviceSeverity);
		}

		public void RegisterLogWriter<T>(string name, Func<string, T> creationCallback)
			where T : class, ILogWriter
		{
			_container.RegisterLogWriter(name, creationCallback);
		}

		public void RegisterLogWriterAssignments(string name, LogWriterAssignment[] assignments)
		{
			_container.RegisterLogWriterAssignments(name, assignments);
		}

    #endregion
		public void Dispose()
		{
			// Only the container is disposed, and only once; repeated calls do nothing.
			if (!_disposed)
			{
				_container.Dispose();
				_disposed = true;
			}
		}
	}
}
