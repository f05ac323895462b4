/*
 * Hands out log services by type, by type plus an id, or by category, and named log writers by
 * category. It also prepares the core container and is disposable.
 */
using System;
using Norlebex.Core.IoC;
using Norlebex.Core.Logging;
using Norlebex.Core.Logging.LogWriters;

namespace Norlebex.PhonemeTest.Infrastructure.Log
{
    public interface ILogManager : IDisposable
    {
        ILogService ResolveLogServiceForType(Type type);

        ILogService ResolveLogServiceForTypeAndId(Type type, object id);

        ILogService ResolveLogService(string category);

        INamedLogWriter ResolveNamedLogWriter(string category);

        void PrepareContainer(IDependencyInjectionContainer coreContainer);
    }
}
