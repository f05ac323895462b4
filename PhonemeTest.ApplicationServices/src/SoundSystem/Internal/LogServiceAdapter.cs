/*
 * Lets the audio library log through the application's Core logging service by passing Debug, Info
 * and Error calls straight to it. SoundMixerService hands one of these to each SoundMixer it
 * creates.
 */
using System;
using Norlebex.Core;
using Norlebex.General.Audio.Common;

namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Internal
{
    internal class LogServiceAdapter : ILogService
    {
        private readonly Core.Logging.ILogService _logService;

        public LogServiceAdapter(Core.Logging.ILogService logService)
        {
            _logService = Guard.ArgumentNotNull(logService, "logService");
        }

        public void Debug(object message)
        {
            _logService.Debug(message);
        }

        public void Info(object message)
        {
            _logService.Info(message);
        }

        public void Error(object message, Exception t)
        {
            _logService.Error(message, t);
        }
    }
}
