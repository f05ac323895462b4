/*
 * Drives the aurical device. It remembers the requested outputs and volume, sends them to the
 * device only while it is enabled, and replays them when it is enabled again. SetEnabled first
 * switches the device through TryEnableAurical, then pushes any stored outputs and volume. Each
 * device failure is logged and rethrown as a plain Exception that carries only the message.
 */
using System;
using Norlebex.Core;
using Norlebex.Core.Logging;

namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical
{
    /// <summary>
    /// The audiometer is exclusivly internal and the access is intended only via the AuricalSettings
    /// </summary>
    public class AuricalService : IAuricalService
    {
        private readonly ILogService _logService;
        private readonly IAuricalDevice _auricalDevice;
        /// <summary>
        /// Tracks the device's switched state. TryEnableAurical sets it on an actual transition,
        /// and SetEnabled assigns it again afterwards.
        /// </summary>
        private bool _isEnabled;
        /// <summary>
        /// The three nullable fields stay null until a value is requested, which lets SetEnabled
        /// skip the replay of anything never set.
        /// </summary>
        private OutputTypeLeft? _auricalOutputTypeLeft;
        private OutputTypeRight? _auricalOutputTypeRight;
        private double? _volume;

        public AuricalService([LogServiceName] ILogService logService, IAuricalDevice auricalDevice)
        {
            _logService = Guard.ArgumentNotNull(logService, "logService");
            _auricalDevice = Guard.ArgumentNotNull(auricalDevice, "auricalDevice");
        }

        public void SetEnabled(bool enable)
        {
            // TryEnableAurical compares against the previous _isEnabled, so it must run before the
            // assignment below. Calling it with the current state sends nothing to the device.
            TryEnableAurical(enable);
            _isEnabled = enable;

            if (_isEnabled)
            {
                // If only one side was ever set, the other side is sent as value 0 (BoneConductor).
                if (_auricalOutputTypeLeft != (null) || _auricalOutputTypeRight != (null))
                {
                   TrySetOutput(_auricalOutputTypeLeft ?? OutputTypeLeft.BoneConductor, _auricalOutputTypeRight ?? OutputTypeRight.BoneConductor);
                }
                if(_volume != null)
                {
                    TrySetVolume((double) _volume);
                }
            }
        }

        /// <summary>
        /// The value is stored even while disabled so that a later SetEnabled(true) can replay it.
        /// It is range-checked only when it is forwarded.
        /// </summary>
        public void SetVolume(double volume)
        {
            _volume = volume;
            if (_isEnabled)
            {
                TrySetVolume(volume);
            }
        }

        public void SetOutput(OutputTypeLeft outputTypeLeft, OutputTypeRight outputTypeRight)
        {
            _auricalOutputTypeLeft = outputTypeLeft;
            _auricalOutputTypeRight = outputTypeRight;
            if (_isEnabled)
            {
                TrySetOutput(outputTypeLeft, outputTypeRight);
            }
        }

        private void TryEnableAurical(bool enable)
        {
            try
            {
                // The device is touched only on a real transition from off to on or from on to
                // off.
                if (enable && !(_isEnabled))
                {
                    _auricalDevice.Mute(false);
                    // Both channels receive the same input; disabling below mutes and sets both to
                    // the off input.
                    _auricalDevice.SetInput(AudiometerInput.aiCD1, AudiometerInput.aiCD1);
                    _isEnabled = true;
                }
                else if (!enable && _isEnabled)
                {
                    _auricalDevice.Mute(true);
                    _auricalDevice.SetInput(AudiometerInput.aiOff, AudiometerInput.aiOff );
                    _isEnabled = false;
                }
            }
            catch (Exception e)
            {
                _logService.Error("AuricalService: Failed to enable aurical", e);
                // Callers receive a new Exception with only the message; the original exception
                // and its stack are kept only in the log entry above.
                throw new Exception(e.Message);
            }

        }

        private void TrySetVolume(double volume)
        {
            // CheckState runs outside the try, so its InvalidOperationException is not logged
            // here.
            CheckState();
            try
            {
                var volumeValue = ConvertDoubleValue(volume);
                // Left and right always get the same converted level.
                _auricalDevice.SetVolume(volumeValue, volumeValue);
            }
            catch (Exception e)
            {
                _logService.Error("AuricalService: Failed to set aurical volume", e);
                throw new Exception(e.Message);
            }
        }

        private void TrySetOutput(OutputTypeLeft outputTypeLeft, OutputTypeRight outputTypeRight)
        {
            CheckState();
            try
            {
                _auricalDevice.SetOutput(outputTypeLeft, outputTypeRight);
            }
            catch (Exception e)
            {
                _logService.Error("AuricalService: Failed to set aurical output", e);
                throw new Exception(e.Message);
            }
        }

        private void CheckState()
        {
            if (!(_isEnabled))
                throw new InvalidOperationException("Aurical is not enabled yet");
        }

        /// <summary>
        /// Maps a 0 to 1 fraction onto the device scale from -100 to 1300. For example, 0.5 gives
        /// (int)(1400 × 0.5) = 700, and -100 + 700 = 600. 0 gives -100 and 1.0 gives 1300.
        /// </summary>
        private static int ConvertDoubleValue(double doubleVolume)
        {
            const int maxValue = 1400;
            const int initialValue = -100;            

            if (doubleVolume < 00 || doubleVolume > 1.0)
            {
                throw new ArgumentOutOfRangeException("doubleVolume", "AuricalService::ConvertDoubleValue");
            }

            // The cast truncates, so 0.0005 gives (int)0.7 = 0 and maps to -100, the same as 0.
            var volume = (int)(maxValue * doubleVolume);
            return initialValue + volume;
        }
    }
}
