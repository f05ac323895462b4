/*
 * Provides the aurical settings to the rest of the application. It stores enabled, volume and both
 * outputs, and creates the aurical service in the background the first time enabling is requested.
 * After that, every setter forwards its change to the service. Every setter stores its value
 * first, so values survive while the service is missing. Any service failure clears
 * _isAuricalServiceInitialized, raises AuricalNotAvailableEvent and shows the connection-lost
 * message instead of rethrowing. Values are loaded from and saved to ISoundSystemSettings.
 */
using System;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation;
using Norlebex.Core.Presentation.Threading;
using Norlebex.PhonemeTest.ApplicationServices.General.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using Norlebex.PhonemeTest.ApplicationServices.Settings;

namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical
{
    /// <summary>
    /// The AuricalSettings provides access to the aurical related settings
    /// </summary>
    public class AuricalSettings : IAuricalSettings
    {
        private readonly ILogService _logService;
        private readonly IContainer _containerProvider;
        private readonly IBackgroundTasksService _backgroundTasksService;
        private readonly ISoundSystemSettings _config;
        private readonly IExceptionHandlingWorkflowController _exceptionHandlingWorkflowController;

        /// <summary>
        /// Resolved on the background task and used only while _isAuricalServiceInitialized is
        /// true.
        /// </summary>
        private IAuricalService _auricalService;
        /// <summary>
        /// Gates all forwarding to the service. After a failure it is false, so setting IsEnabled
        /// to true again starts a fresh Initialize.
        /// </summary>
        private bool _isAuricalServiceInitialized;

        private bool _isEnabled;
        private double _volume;
        private OutputTypeLeft _auricalOutputTypeLeft;
        private OutputTypeRight _auricalOutputTypeRight;

        public AuricalSettings([LogServiceName] ILogService logService, IExceptionHandlingWorkflowController exceptionHandlingWorkflowController, IContainer containerProvider, IBackgroundTasksService backgroundTasksService, ISoundSystemSettings config)
        {
            _logService = Guard.ArgumentNotNull(logService, "logService");
            _exceptionHandlingWorkflowController = Guard.ArgumentNotNull(exceptionHandlingWorkflowController, "exceptionHandlingWorkflowController");
            _containerProvider = Guard.ArgumentNotNull(containerProvider, "containerProvider");
            _backgroundTasksService = Guard.ArgumentNotNull(backgroundTasksService, "backgroundTasksService");
            _config = Guard.ArgumentNotNull(config, "config");
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                try
                {
                    _isEnabled = value;
                    // When the service is not ready and the value is false, only the field
                    // changes.
                    if (_isAuricalServiceInitialized)
                    {
                        _auricalService.SetEnabled(_isEnabled);
                    }
                    else if (value)
                    {
                        // Initialize returns at once, and the service is used only once
                        // InitializeAuricalFinished has run.
                        Initialize();
                    }
                }
                catch (Exception e)
                {
                    // The same recovery appears in all four setters: mark the service unusable,
                    // tell listeners, and show the connection-lost message.
                    _isAuricalServiceInitialized = false;
                    AuricalNotAvailableEvent.Notify(this, EventArgs.Empty);
                    _exceptionHandlingWorkflowController.ShowMessageWithInfo(e, "PhonemeTest.UserInterface.General.Workflows.ExceptionAuricalConnectionLost");
                }
            }
        }

        public double AuricalVolume
        {
            get { return _volume; }
            set
            {
                try
                {
                    // There is no range check here. AuricalService rejects values outside 0 to 1,
                    // and that exception lands in the catch below.
                    _volume = value;
                    if (_isAuricalServiceInitialized)
                    {
                        _auricalService.SetVolume(value);
                    }
                }
                catch (Exception e)
                {
                    _isAuricalServiceInitialized = false;
                    AuricalNotAvailableEvent.Notify(this, EventArgs.Empty);
                    _exceptionHandlingWorkflowController.ShowMessageWithInfo(e, "PhonemeTest.UserInterface.General.Workflows.ExceptionAuricalConnectionLost");
                }
            }
        }

        public OutputTypeLeft AuricalOutputTypeLeft
        {
            get { return _auricalOutputTypeLeft; }
            set
            {
                try
                {
                    _auricalOutputTypeLeft = value;
                    if (_isAuricalServiceInitialized)
                    {
                        // The stored right side is sent along, because the service always sets
                        // both sides together.
                        _auricalService.SetOutput(value, _auricalOutputTypeRight);
                    }
                }
                catch (Exception e)
                {
                    _isAuricalServiceInitialized = false;
                    AuricalNotAvailableEvent.Notify(this, EventArgs.Empty);
                    _exceptionHandlingWorkflowController.ShowMessageWithInfo(e, "PhonemeTest.UserInterface.General.Workflows.ExceptionAuricalConnectionLost");                    
                }
            }
        }

        public OutputTypeRight AuricalOutputTypeRight
        {
            get { return _auricalOutputTypeRight; }
            set
            {
                try
                {
                    _auricalOutputTypeRight = value;
                    if (_isAuricalServiceInitialized)
                    {
                        _auricalService.SetOutput(_auricalOutputTypeLeft, value);
                    }
                }
                catch (Exception e)
                {
                    _isAuricalServiceInitialized = false;
                    AuricalNotAvailableEvent.Notify(this, EventArgs.Empty);
                    _exceptionHandlingWorkflowController.ShowMessageWithInfo(e, "PhonemeTest.UserInterface.General.Workflows.ExceptionAuricalConnectionLost");
                }
            }
        }

        /// <summary>
        /// Writes volume and outputs only. The enabled state is read from
        /// IsAuricalInitializationEnabled but is not written here.
        /// </summary>
        public void SaveAuricalSettings()
        {
            _logService.Info("Save the aurical settings");
            _config.AuricalVolume = AuricalVolume;
            _config.AuricalOutputTypeLeft = AuricalOutputTypeLeft;
            _config.AuricalOutputTypeRight = AuricalOutputTypeRight;
        }

        public void ReadAuricalSettings()
        {
            _logService.Info("Read the aurical settings");
            // IsEnabled is applied first because it may start initialization. While that is
            // pending, the following setters only store their values, and
            // InitializeAuricalFinished then reapplies values from the config.
            IsEnabled = _config.IsAuricalInitializationEnabled;
            AuricalVolume = _config.AuricalVolume;
            AuricalOutputTypeLeft = _config.AuricalOutputTypeLeft;
            AuricalOutputTypeRight = _config.AuricalOutputTypeRight;
        }

        public bool IsAuricalServiceInitialized
        {
            get { return _isAuricalServiceInitialized; }
        }

        public event EventHandler AuricalAvailableEvent;
        public event EventHandler AuricalNotAvailableEvent;

        private void Initialize()
        {
            // Forwarding stops while a new service is being resolved.
            _isAuricalServiceInitialized = false;
            _logService.Info("Start to initialize the aurical system");
            _backgroundTasksService.PerformInBackground("Initialize Aurical Sound System",
                InitializeAuricalInBackground,
                InitializeAuricalFinished,
                null);
        }

        private object InitializeAuricalInBackground(IBackgroundTaskUpdate backgroundTaskUpdate)
        {
            // Runs as the background work. A null result makes Guard throw inside that work.
            _auricalService = _containerProvider.Resolve<IAuricalService>();
            Guard.ArgumentNotNull(_auricalService, "_auricalService");
            return null;
        }

        private void InitializeAuricalFinished(IFinishedBackgroundTask finishedBackgroundTask)
        {
            try
            {
                // EndTask is called before any state changes. If it throws, the catch reports an
                // initialization failure and the flag stays false.
                finishedBackgroundTask.EndTask();
                // The service counts as ready only if enabling is still wanted. If IsEnabled was
                // set to false meanwhile, the flag stays false and nothing is forwarded.
                _isAuricalServiceInitialized = _isEnabled;
                // With the flag now true, this setter call reaches AuricalService.SetEnabled; when
                // _isEnabled is false it changes nothing.
                if(_isEnabled != _config.IsAuricalInitializationEnabled)
                {
                    IsEnabled = _isEnabled;
                }
                if (_isEnabled)
                {
                    // Re-applies the wanted enabled state and the stored volume and outputs to the new service.
                    IsEnabled = _isEnabled;
                    // Volume and outputs come from the config, not from the fields here. For
                    // example, a volume of 0.3 set during initialization is replaced by the stored
                    // config volume. Service failures during this step are handled inside the
                    // setters and do not reach the catch below.
                    AuricalVolume = _config.AuricalVolume;
                    AuricalOutputTypeLeft = _config.AuricalOutputTypeLeft;
                    AuricalOutputTypeRight = _config.AuricalOutputTypeRight;
                }
                AuricalAvailableEvent.Notify(this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                _isAuricalServiceInitialized = false;
                AuricalNotAvailableEvent.Notify(this, EventArgs.Empty);
                _logService.Error("Failed to initialize the aurical system", exception);
                // The user sees a new Exception("Aurical"); the caught exception goes only to the
                // log.
                _exceptionHandlingWorkflowController.ShowMessageWithInfo(new Exception("Aurical"), "PhonemeTest.UserInterface.General.Workflows.ExceptionAuricalInitializeFailed");
            }
        }
    }
}
