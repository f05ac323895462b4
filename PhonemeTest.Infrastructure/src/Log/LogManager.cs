/*
 * Adapts a LogFacilitiesManager to ILogManager. Every Resolve method works out a category from a
 * type, a type plus an id, or a given string, gets the named writer for it from the facilities
 * manager, and wraps that writer in a new LogService. PrepareContainer registers this instance and
 * maps ILogService to NamedLogService, so services the container builds later get their writer by
 * name through ResolveNamedLogWriter. Disposing this manager disposes the facilities manager it
 * wraps.
 */
using System;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Logging.Infrastructure;
using Norlebex.Core.Logging.LogWriters;
using Norlebex.Core.IoC;

namespace Norlebex.PhonemeTest.Infrastructure.Log
{
    internal sealed class LogManager : ILogManager, IDisposable
    {
        private readonly LogFacilitiesManager _logFacilitiesManager;

        public LogManager(LogFacilitiesManager logFacilitiesManager)
        {
            _logFacilitiesManager = Guard.ArgumentNotNull(logFacilitiesManager, "logFacilitiesManager");
        }

        public ILogService ResolveLogServiceForType(Type type)
        {
            string namedLogWriterName = type.AsLogCategory();

            // Each call creates a new LogService, so callers never share instances.
            return new LogService(ResolveNamedLogWriter(namedLogWriterName));
        }

        public ILogService ResolveLogServiceForTypeAndId(Type type, object id)
        {
            string namedLogWriterName = type.AsLogCategory(id);

            return new LogService(ResolveNamedLogWriter(namedLogWriterName));
        }

        public ILogService ResolveLogService(string category)
        {
            return new LogService(ResolveNamedLogWriter(category));
        }

        public INamedLogWriter ResolveNamedLogWriter(string category)
        {
            return _logFacilitiesManager.ResolveNamedLogWriter(category);
        }

        public void PrepareContainer(IDependencyInjectionContainer container)
        {
            container.RegisterExternallyControlledInstance((ILogManager) this);
            container.RegisterNamedInitializationMapping<ILogService, NamedLogService>();
        }

        internal LogFacilitiesManager GetUnderlyingLogFacilitiesManager()
        {
            return _logFacilitiesManager;
        }

        public void Dispose()
        {
            _logFacilitiesManager.Dispose();
        }
    }
}
