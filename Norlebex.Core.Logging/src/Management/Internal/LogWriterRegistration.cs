/*
 * Each registration hands out one lazily created writer. The single-writer form calls its creation
 * callback with the current log folder on first use.
 */
using System;
using Norlebex.Core.Logging.LogWriters;

namespace Norlebex.Core.Logging.Management.Internal
{
	public abstract class LogWriterRegistrationBase
	{
		public abstract void DisposeLogWriter();
		public abstract ILogWriter GetOrCreateLogWriter();
	}

	public class LogWriterRegistration : LogWriterRegistrationBase
	{
		private readonly Lazy<ILogWriter> _logWriter;

		public LogWriterRegistration(ILogFolderProvider logFolderProvider,
			Func<string, ILogWriter> originalCreationCallback)
		{
			// LogFolder is read when the writer is first created, not when it is registered.
			_logWriter = new Lazy<ILogWriter>(() => originalCreationCallback(logFolderProvider.LogFolder));
		}

		public override void DisposeLogWriter()
		{
			// Disposes the writer only if it was actually created and is IDisposable; a
			// registration that was never used creates nothing.
			if (_logWriter.IsValueCreated)
			{
				var disposable = _logWriter.Value as IDisposable;
				if (disposable != null)
					disposable.Dispose();
			}
		}

		public override ILogWriter GetOrCreateLogWriter()
		{
			return _logWriter.Value;
		}
	}
}
