/*
 * Forwards background-task logging unchanged to the ILogService injected with the LogServiceName
 * attribute.
 */
namespace Norlebex.PhonemeTest.Infrastructure.Internal
{
    using System;
    using Norlebex.Core;
    using Norlebex.Core.Logging;
    using Norlebex.Core.Presentation.Threading;

    public class BackgroundTasksLogService : IBackgroundTasksLogService
    {
        private readonly ILogService _logService;

        /// <summary>
        /// logService is not checked here, so a null value surfaces only on the first log call.
        /// </summary>
        public BackgroundTasksLogService([LogServiceName] ILogService logService)
        {
            _logService = logService;
        }

        #region IBackgroundTasksLogService Members

        public void DebugFormat(String format, params object[] args)
        {
            _logService.DebugFormat(format, args);
        }

        public void Debug(object message)
        {
            _logService.Debug(message);
        }

        public void Error(object message, Exception t)
        {
            _logService.Error(message, t);
        }

        #endregion
    }
}
