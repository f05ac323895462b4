/*
 * Wraps the native acaud200.dll audiometer library behind the device and access interfaces. Each
 * public setter goes through a Try method that raises connect and release events on the state
 * machine around one internal wrapper. That wrapper holds a lock and hands a static Do method to
 * the thread dispatcher, and the Do method calls the native import and reads the native last-error
 * byte when the import returns false. Data that native code writes back travels in small
 * reference-type holders, because arguments reach the dispatcher as an object array. Any error
 * code other than NoError is logged, reported to the state machine and thrown, and Dispose shuts
 * down the state machine and the dispatcher.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Norlebex.Core;
using Norlebex.Core.Logging;

namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical
{
    /// <summary>
    /// Class that encapsulates all calls to the Aurical device.
    /// </summary>
    public class AuricalDevice : IDisposable, IAuricalDevice, IAuricalAccessService
    {
        #region Private Constants

        /// <summary>
        /// Sentinel for the line-sensitivity read. It is preset in the out values and in the struct
        /// passed to native code, so a field the native call leaves untouched still holds this
        /// value after a successful read.
        /// </summary>
        private const int CUndefInt = -32767;
        #endregion

        #region DllImport

        #region Aurical2000 standard DLL functions (DllImport)

        // static calls
        [DllImport("acaud200.dll", EntryPoint = "ACALogin")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool _ACALogin();

        /// <summary>
        /// Like every import here, the bool result is marshalled as a single byte, and false means
        /// the caller has to ask _ACAGetLastError for the reason.
        /// </summary>
        [DllImport("acaud200.dll", EntryPoint = "ACALogout")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool _ACALogout();

        /// <summary>
        /// The native error is returned as one byte and each Do method casts it straight to
        /// E_AuricalError, so the enum member is chosen purely by numeric value.
        /// </summary>
        [DllImport("acaud200.dll", EntryPoint = "ACAGetLastError")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern byte _ACAGetLastError();

        /// <summary>
        /// The five buffers are marshalled as ANSI strings of up to 32 characters, so callers must
        /// pass builders with at least that capacity. StringContainer creates each one with
        /// capacity 32 for this reason.
        /// </summary>
        [DllImport("acaud200.dll", EntryPoint = "ACAGetSystemID")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool _ACAGetSystemID([MarshalAs(UnmanagedType.LPStr, SizeConst = 32)]StringBuilder name,
                                                   [MarshalAs(UnmanagedType.LPStr, SizeConst = 32)]StringBuilder monVer,
                                                   [MarshalAs(UnmanagedType.LPStr, SizeConst = 32)]StringBuilder prgVer,
                                                   [MarshalAs(UnmanagedType.LPStr, SizeConst = 32)]StringBuilder dspver,
                                                   [MarshalAs(UnmanagedType.LPStr, SizeConst = 32)]StringBuilder serialNo);

        /// <summary>
        /// Both initialized and protocol are passed by reference, so the native function can
        /// overwrite the values the caller supplied. initialized is marshalled as one byte in each
        /// direction.
        /// </summary>
        [DllImport("acaud200.dll", EntryPoint = "ACAInitAud")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool _ACAInitAud([MarshalAs(UnmanagedType.U1)] ref bool initialized,
                                               [MarshalAs(UnmanagedType.U1)] bool forceInit,
                                               ref TProtocol protocol);

        /// <summary>
        /// Takes both channel inputs in a single call, so the two channels are always set together.
        /// </summary>
        [DllImport("acaud200.dll", EntryPoint = "ACASetAudInput")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool _ACASetAudInput(AudiometerInput aud1Inp, AudiometerInput aud2Inp);

        /// <summary>
        /// The TFreqLevel is passed by reference, so the native side may write frequencies or
        /// levels back into it.
        /// </summary>
        [DllImport("acaud200.dll", EntryPoint = "ACASetAudOutput")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool _ACASetAudOutput(OutputTypeLeft outp1,
                                                    OutputTypeRight outpt2,
                                                    ref TFreqLevel freqLevel);

        /// <summary>
        /// Only the struct is passed, so both channels' levels are set in one native call.
        /// </summary>
        [DllImport("acaud200.dll", EntryPoint = "ACASetAudLevel")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool _ACASetAudLevel(ref TFreqLevel freqLevel);

        /// <summary>
        /// Takes one stimulus mode per channel, and TryMute passes the same mode for both.
        /// </summary>
        [DllImport("acaud200.dll", EntryPoint = "ACASetAudStimulusOn")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool _ACASetAudStimulusOn(TStimulusMode ch1, TStimulusMode ch2);

        /// <summary>
        /// Set and get share one struct layout, and the struct goes by reference in both
        /// directions.
        /// </summary>
        [DllImport("acaud200.dll", EntryPoint = "ACASetInputLineSensitivity")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool _ACASetInputLineSensitivity(ref TInputLineSensStruct lineSens);

        /// <summary>
        /// Fills the caller's struct in place, which is how TryGetLineInSensitivity receives the
        /// two sensitivity values.
        /// </summary>
        [DllImport("acaud200.dll", EntryPoint = "ACAGetInputLineSensitivity")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool _ACAGetInputLineSensitivity(ref TInputLineSensStruct lineSens);

        #endregion

        #endregion

        #region Private Fields

        /// <summary>
        /// Every wrapper method locks on this object around the dispatcher call. Calls from
        /// different threads on this instance therefore reach the native library one at a time, and
        /// a failed call and its last-error read cannot be split by another wrapper call.
        /// </summary>
        private readonly object _lockObject = new object();
        /// <summary>
        /// Shared by all methods for info and error logging, and also handed to the state machine.
        /// </summary>
        private readonly ILogService _logService;
        /// <summary>
        /// Receives connect/release, error and shutdown events, and is built with a reference to
        /// this device.
        /// </summary>
        private readonly AcStateMachine _acStateMachine;

        /// <summary>
        /// Carries every native call. It is set to null in Dispose, so any wrapper call after
        /// disposal fails with a NullReferenceException.
        /// </summary>
        private AuricalThreadDispatcher _dispatcher;

        /// <summary>
        /// Holds the result of the first AcIsInstalled check and is only meaningful once
        /// _isAcInstalledChecked is true.
        /// </summary>
        private bool _isAcInstalled;
        /// <summary>
        /// After the first check, AcIsInstalled answers from the cached flags and never queries the
        /// driver again for the lifetime of this instance.
        /// </summary>
        private bool _isAcInstalledChecked;

        #endregion

        #region Constructors

        /// <summary>
        /// Public Constructor
        /// </summary>
        /// <param name="logService"></param>
        public AuricalDevice([LogServiceName]
                             ILogService logService
            )
        {
            // Throws when logService is null, so every later use of _logService can assume it is
            // set.
            _logService = Guard.ArgumentNotNull(logService, "logService");
            // The state machine is created before the library check, so it already exists if the
            // constructor throws on the next lines.
            _acStateMachine = new AcStateMachine(logService, this);

            // check if dll is installed
            if (!File.Exists("acaud200.dll"))
            {
                // File.Exists with a bare file name looks in the current working directory, so the
                // check depends on where the process was started.
                throw new NotSupportedException("Aurical is not supported, the according library is missing");
            }

            // Created last, and only when the library file was found, so no dispatcher exists for
            // a device that failed construction.
            _dispatcher = new AuricalThreadDispatcher();
        }

        #endregion

        #region Implementation of IAuricalDevice

        /// <summary>
        /// Forwards to TrySetVolume. An exception thrown there reaches the caller unchanged.
        /// </summary>
        public void SetVolume(int level1, int level2)
        {
            TrySetVolume(level1, level2);
        }

        /// <summary>
        /// Forwards to TrySetInput, which sets both channel inputs in one native call.
        /// </summary>
        public void SetInput(AudiometerInput inp1, AudiometerInput inp2)
        {
            TrySetInput(inp1, inp2);
        }

        /// <summary>
        /// Forwards to TrySetOutput, which passes a zeroed frequency/level struct together with the
        /// two output types.
        /// </summary>
        public void SetOutput(OutputTypeLeft out1, OutputTypeRight out2)
        {
            TrySetOutput(out1, out2);
        }

        /// <summary>
        /// Forwards to TryMute. true turns the stimulus off on both channels, and false turns it
        /// on.
        /// </summary>
        public void Mute(bool doMute)
        {
            TryMute(doMute);
        }

        /// <summary>
        /// Forwards both calibration values to TrySetLineInSensitivity, which sends them in a
        /// single struct.
        /// </summary>
        public void SetLineInSensitivity(int sensCd1, int sensCd2)
        {
            TrySetLineInSensitivity(sensCd1, sensCd2);
        }

        public void GetLineInSensitivity(out int sensCd1, out int sensCd2)
        {
            // The out parameters must be assigned before they can be passed by ref, so both start
            // at the sentinel. On success they are replaced by whatever the struct holds after the
            // native read.
            sensCd1 = CUndefInt;
            sensCd2 = CUndefInt;
            TryGetLineInSensitivity(ref sensCd1, ref sensCd2);
        }

        #endregion

        #region Implementation of IAuricalAccessService

        /// <summary>
        /// Logs in and, when doSingleInitialisation is true, initialises the audiometer and reads
        /// its identification. Any failure is logged and thrown as an Exception whose message is
        /// the error name.
        /// </summary>
        public void AcConnect(bool doSingleInitialisation)
        {
            _logService.Info("AcConnect");
            // Throws before login when the driver was found missing, either now or on an earlier
            // call.
            AcIsInstalled();

            E_AuricalError error = ACALogin();
            // Login counts as successful for NoError and also for SelfTestStatusError. Every other
            // code is logged and thrown, and the state machine is not told.
            switch (error)
            {
                case E_AuricalError.NoError:
                case E_AuricalError.SelfTestStatusError:
                    if (doSingleInitialisation)
                    {
                        var isInitialized = false;
                        // FW112 is only the starting value passed to native code. ACAInitAud
                        // copies the detected protocol back into this local only when the call
                        // returns NoError.
                        var protocol = TProtocol.FW112;
                        // forceInit is always true here, so initialisation is requested even when
                        // the device may report itself already initialised.
                        error = ACAInitAud(ref isInitialized, true, ref protocol);
                        switch (error)
                        {
                            case E_AuricalError.NoError:
                            case E_AuricalError.SelfTestStatusError:
                                // Reached for NoError and SelfTestStatusError. AcCheckVersion
                                // throws if the identification read fails.
                                AcCheckVersion();
                                break;

                            default:
                                // Unlike a login failure, a failed initialisation is also reported
                                // to the state machine before being logged and thrown.
                                _acStateMachine.FireFittingDeviceError();
                                _logService.ErrorFormat("AuricalDevice:AcConnect {0}", error);
                                throw new Exception(error.ToString());
                        }
                    }
                    break;

                default:
                    _logService.ErrorFormat("AuricalDevice:AcConnect {0}", error);
                    throw new Exception(error.ToString());
            }
        }

        /// <summary>
        /// Checks the installed state and logs when doDisconnect is true. No native call is made.
        /// </summary>
        public void AcRelease(bool doDisconnect)
        {
            AcIsInstalled();
            if (doDisconnect)
            {
                _logService.Info("AcRelease");
            }
        }

        public void AcShutdown(bool doLogout)
        {
            // Throws when the driver is known to be missing, before any logout is tried.
            AcIsInstalled();

            if (doLogout)
            {
                _logService.Info("AcShutdown");
                // The error code returned by logout is not inspected, so a failed logout does not
                // throw here.
                ACALogout();
            }
        }

        /// <summary>
        /// Skips the installed check and logs out directly, discarding the returned error code.
        /// </summary>
        public void AcError()
        {
            _logService.Info("AcError");
            ACALogout();
        }

        #endregion

        #region Implementation of the TryXXX methods

        /// <summary>
        /// Only the two level fields are set, and both frequencies stay at their default of zero.
        /// For example, SetVolume(40, 55) sends Freq1=0, Freq2=0, Level1=40, Level2=55.
        /// </summary>
        internal void TrySetVolume(int level1, int level2)
        {
            try
            {
                // Each Try method raises connect before its native call and release in its finally
                // block, so release fires even when HandleAuricalError throws.
                _acStateMachine.FireConnectController();

                var freqLevel = new TFreqLevel { Level1 = level1, Level2 = level2 };

                // ACASetAudLevel can write values back into freqLevel, but the local is dropped
                // once the method returns.
                HandleAuricalError(ACASetAudLevel(ref freqLevel));
            }
            finally
            {
                _acStateMachine.FireReleaseController();
            }
        }

        /// <summary>
        /// The two inputs go to the native call unchanged, one per test channel.
        /// </summary>
        internal void TrySetInput(AudiometerInput inp1, AudiometerInput inp2)
        {
            try
            {
                _acStateMachine.FireConnectController();

                HandleAuricalError(ACASetAudInput(inp1, inp2));
            }
            finally
            {
                _acStateMachine.FireReleaseController();
            }
        }

        internal void TrySetOutput(OutputTypeLeft out1, OutputTypeRight out2)
        {
            try
            {
                _acStateMachine.FireConnectController();

                // A default struct has all four frequency and level fields at zero. Anything
                // native code writes back into it is discarded with the local.
                var nullFreqLevel = new TFreqLevel();
                HandleAuricalError(ACASetAudOutput(out1, out2, ref nullFreqLevel));
            }
            finally
            {
                _acStateMachine.FireReleaseController();
            }
        }

        internal void TryMute(bool mute)
        {
            try
            {
                _acStateMachine.FireConnectController();

                // Both channels always get the same mode, and only off or on is chosen here, never
                // the Bekesy mode.
                var stimulus = mute ? TStimulusMode.sm_Off : TStimulusMode.sm_On;

                HandleAuricalError(ACASetAudStimulusOn(stimulus, stimulus));
            }
            finally
            {
                _acStateMachine.FireReleaseController();
            }
        }

        /// <summary>
        /// The two values become the CD1 and CD2 fields of the struct sent to native code.
        /// </summary>
        internal void TrySetLineInSensitivity(int sensCd1, int sensCd2)
        {
            try
            {
                _acStateMachine.FireConnectController();

                var lineSens = new TInputLineSensStruct { CD1 = sensCd1, CD2 = sensCd2 };

                HandleAuricalError(ACASetInputLineSensitivity(ref lineSens));
            }
            finally
            {
                _acStateMachine.FireReleaseController();
            }
        }

        /// <summary>
        /// Preset values fill the struct before the native read. The ref arguments are overwritten
        /// only if HandleAuricalError does not throw, so on failure they keep what the caller
        /// passed in.
        /// </summary>
        internal void TryGetLineInSensitivity(ref int sensCd1, ref int sensCd2)
        {
            try
            {
                _acStateMachine.FireConnectController();

                var lineSens = new TInputLineSensStruct { CD1 = CUndefInt, CD2 = CUndefInt };

                HandleAuricalError(ACAGetInputLineSensitivity(ref lineSens));

                sensCd1 = lineSens.CD1;
                sensCd2 = lineSens.CD2;
            }
            finally
            {
                _acStateMachine.FireReleaseController();
            }
        }

        #endregion

        #region Private Helper methods

        /// <summary>
        /// Every code other than NoError throws here, including SelfTestStatusError, which
        /// AcConnect treats as success at login and initialisation.
        /// </summary>
        private void HandleAuricalError(E_AuricalError hErr)
        {
            if (hErr == E_AuricalError.NoError)
            {
                return;
            }

            // The state machine is told before the exception leaves, so it has seen the error by
            // the time the caller's finally block fires release.
            _acStateMachine.FireFittingDeviceError();
            _logService.ErrorFormat("Aurical.HandlingError#Error {0}", hErr);
            throw new Exception(hErr.ToString());
        }

        /// <summary>
        /// Gets device information and throws if it cannot be read.
        /// </summary>
        private void AcCheckVersion()
        {
            string dllVersion;
            string name;
            string monVer;
            string prgVer;
            string dspver;
            string serialNo;

            // The strings read here are only used to confirm that the identification read
            // succeeded.
            E_AuricalError hErr = ACAGetSystemID(out dllVersion, out name, out monVer, out prgVer, out dspver, out serialNo);
            if (hErr != E_AuricalError.NoError)
            {
                // Throws without logging and without informing the state machine. AcConnect lets
                // this exception through unchanged.
                throw new Exception(hErr.ToString());
            }
        }

        /// <summary>
        /// On the first call, this reads the driver's last error and caches whether it names a
        /// missing driver or an unsupported method. Later calls answer from the cache: they return
        /// when the driver was found and otherwise log and throw an Exception with the message
        /// "Aurical".
        /// </summary>
        private void AcIsInstalled()
        {
            if (_isAcInstalledChecked)
            {
                if (_isAcInstalled)
                {
                    return;
                }

                _logService.Error("AuricalDevice:AcIsInstalled is not installed");
                throw new Exception("Aurical");
            }

            // This read goes through the dispatcher and lock like any other native call, so it
            // reports whatever error the library last recorded.
            E_AuricalError hErr = ACAGetLastError();
            _isAcInstalled = (hErr != E_AuricalError.AuricalDrvNotInstalled) &&
                             (hErr != E_AuricalError.AuricalDrvMethodNotSupported);
            // Set even when the result is negative, so a missing driver is detected once and then
            // reported by the cached branch on every later call.
            _isAcInstalledChecked = true;

            // Log and throw exception if not installed!
            if (!_isAcInstalled)
            {
                _logService.Error("AuricalDevice:AcIsInstalled is not installed.");
                throw new Exception(hErr.ToString());
            }
        }

        #endregion

        #region Wrapper methods around DllImport methods

        /// <summary>
        /// Acquires unique access to the Aurical, stops emission of any current stimulus
        /// and cancels the Automatic Power Off feature (Auto-Sleep).
        /// Has to be called before any other function can be used.
        /// </summary>
        /// <returns>Error code.</returns>
        internal E_AuricalError ACALogin()
        {
            lock (_lockObject)
            {
                // new object[0] is passed because DoACALogin takes no arguments. The boxed result
                // of Invoke is cast back to the error enum.
                return (E_AuricalError)_dispatcher.Invoke(new Func<E_AuricalError>(DoACALogin), new object[0]);
            }
        }

        /// <summary>
        /// Static and free of instance state, so it can run wherever the dispatcher invokes it. It
        /// returns NoError unless the import fails.
        /// </summary>
        private static E_AuricalError DoACALogin()
        {
            E_AuricalError hErr = E_AuricalError.NoError;

            if (!_ACALogin())
            {
                // Read straight after the failed call, and still under the caller's lock, so the
                // code belongs to this login attempt.
                hErr = (E_AuricalError)_ACAGetLastError();
            }

            return hErr;
        }

        /// <summary>
        /// Stops emission of any current stimulus and releases uniqueaccess to
        /// the Aurical previously acquired by <code>ACALogin()</code>.
        /// </summary>
        /// <returns>Error code.</returns>
        internal E_AuricalError ACALogout()
        {
            lock (_lockObject)
            {
                // Same pattern as login: the lock is held, the dispatcher is invoked, and the
                // boxed result is cast back to the enum.
                return (E_AuricalError)_dispatcher.Invoke(new Func<E_AuricalError>(DoACALogout), new object[0]);
            }
        }

        private static E_AuricalError DoACALogout()
        {
            E_AuricalError hErr = E_AuricalError.NoError;

            if (!_ACALogout())
            {
                // Only consulted when the native logout returns false. Otherwise NoError is
                // returned.
                hErr = (E_AuricalError)_ACAGetLastError();
            }

            return hErr;
        }

        /// <summary>
        /// Gets last error previously generated by a failed Aurical call.
        /// </summary>
        /// <returns>Error code.</returns>
        internal E_AuricalError ACAGetLastError()
        {
            lock (_lockObject)
            {
                // Reads the native last-error byte through the same locked dispatcher path that
                // every other native call uses.
                return (E_AuricalError)_dispatcher.Invoke(new Func<E_AuricalError>(DoACAGetLastError), new object[0]);
            }
        }

        private static E_AuricalError DoACAGetLastError()
        {
            // No success flag is involved. The raw byte is cast directly to the enum.
            return (E_AuricalError)_ACAGetLastError();
        }

        /// <summary>
        /// Gets details for identification of device connected to the host computer.
        /// </summary>
        /// <param name="dllVersion">DLL Version</param>
        /// <param name="name">Name of device</param>
        /// <param name="monVer">Version of monitor firmware</param>
        /// <param name="prgVer">Version of program firware</param>
        /// <param name="dspver"></param>
        /// <param name="serialNo"></param>
        /// <returns>Error code.</returns>
        internal E_AuricalError ACAGetSystemID(out string dllVersion,
            out string name, out string monVer, out string prgVer, out string dspver, out string serialNo)
        {
            lock (_lockObject)
            {
                // A reference-type container is used because it reaches DoACAGetSystemID inside
                // the object array. The native call writes into the very builders that are read
                // afterwards.
                var stringC = new StringContainer();
                var hErr = (E_AuricalError)_dispatcher.Invoke(new Func<StringContainer, E_AuricalError>(DoACAGetSystemID), new object[] { stringC });

                if (hErr == E_AuricalError.NoError)
                {
                    // On success dllVersion is a fixed literal, not text from the device. The
                    // other five values come from the builders.
                    dllVersion = "1.20";
                    name = stringC.Name.ToString();
                    monVer = stringC.MonVersion.ToString();
                    prgVer = stringC.Version.ToString();
                    // The DllVersion builder occupies the native dspver slot in DoACAGetSystemID,
                    // so its text is what comes back as dspver.
                    dspver = stringC.DllVersion.ToString();
                    serialNo = stringC.SerialNo.ToString();
                }
                else
                {
                    // On failure every out value is an empty string, so callers never get a null.
                    name = String.Empty;
                    monVer = String.Empty;
                    prgVer = String.Empty;
                    dspver = String.Empty;
                    serialNo = String.Empty;
                    dllVersion = String.Empty;
                }

                return hErr;
            }
        }

        private static E_AuricalError DoACAGetSystemID(StringContainer info)
        {
            E_AuricalError error = E_AuricalError.NoError;

            // Argument order maps the builders to the native name, monVer, prgVer, dspver and
            // serialNo slots.
            if (!_ACAGetSystemID(info.Name, info.MonVersion, info.Version, info.DllVersion, info.SerialNo))
            {
                error = (E_AuricalError)_ACAGetLastError();
            }

            return error;
        }

        /// <summary>
        /// Initializes Aurical audiometer. Function detects whether Aurical is in SIO+ or standard mode automatically. 
        /// Operation mode is retuned in <code>protocol</code>.
        /// </summary>
        /// <param name="initialized">Initialized</param>
        /// <param name="forceInit">Force init</param>
        /// <param name="protocol">Protocol</param>
        /// <returns>Error code.</returns>
        internal E_AuricalError ACAInitAud(ref bool initialized, bool forceInit, ref TProtocol protocol)
        {
            lock (_lockObject)
            {
                // The holder carries the ref values in and out. A boxed struct or bool in the
                // object array would be a copy, and the caller would never see native changes.
                var initAud = new InitAud { Initialized = initialized, Protocol = protocol };

                var hErr = (E_AuricalError)_dispatcher.Invoke(new Func<InitAud, bool, E_AuricalError>(DoACAInitAud), new object[] { initAud, forceInit });

                if (hErr == E_AuricalError.NoError)
                {
                    // Values are copied back only on NoError. On any error, even
                    // SelfTestStatusError, the caller's initialized and protocol keep their
                    // original values.
                    initialized = initAud.Initialized;
                    protocol = initAud.Protocol;
                }

                return hErr;
            }
        }

        private static E_AuricalError DoACAInitAud(InitAud aud, bool force)
        {
            var error = E_AuricalError.NoError;
            // Properties cannot be passed by ref, so the values are copied to locals for the
            // native call and written back to the holder afterwards.
            var init = aud.Initialized;
            var proto = aud.Protocol;

            if (!_ACAInitAud(ref init, force, ref proto))
            {
                error = (E_AuricalError)_ACAGetLastError();
            }

            // The holder is updated even when the call failed. The caller decides by the error
            // code whether to use these values.
            aud.Initialized = init;
            aud.Protocol = proto;

            return error;
        }

        /// <summary>
        /// Sets input test inputs for both test channels.
        /// </summary>
        /// <param name="aud1Inp">test A input</param>
        /// <param name="aud2Inp">test B input</param>
        /// <returns>Error code.</returns>
        internal E_AuricalError ACASetAudInput(AudiometerInput aud1Inp, AudiometerInput aud2Inp)
        {
            lock (_lockObject)
            {
                // Both enum values are boxed into the argument array in channel order and cast
                // back by the dispatcher's delegate.
                return (E_AuricalError)_dispatcher.Invoke(new Func<AudiometerInput, AudiometerInput, E_AuricalError>(DoACASetAudInput), new object[] { aud1Inp, aud2Inp });
            }
        }

        private static E_AuricalError DoACASetAudInput(AudiometerInput audInp1, AudiometerInput audInp2)
        {
            var hErr = E_AuricalError.NoError;

            if (!_ACASetAudInput(audInp1, audInp2))
            {
                hErr = (E_AuricalError)_ACAGetLastError();
            }

            return hErr;
        }

        /// <summary>
        /// Sets headphone type for both test channels.
        /// </summary>
        /// <param name="outp1">test A header type</param>
        /// <param name="outp2">test B header type</param>
        /// <param name="freqLevel">frequencies and levels for calibration and tone tests</param>
        /// <returns>Error code.</returns>
        internal E_AuricalError ACASetAudOutput(OutputTypeLeft outp1, OutputTypeRight outp2,
                                                ref TFreqLevel freqLevel)
        {
            lock (_lockObject)
            {
                // Wrapping the struct in FrequLevel lets DoACASetAudOutput hand the native result
                // back through a shared reference.
                var frequLevel = new FrequLevel { FreqLevel = freqLevel };

                var hErr = (E_AuricalError)_dispatcher.Invoke(new Func<OutputTypeLeft, OutputTypeRight, FrequLevel, E_AuricalError>(DoACASetAudOutput), new object[] { outp1, outp2, frequLevel });

                if (hErr == E_AuricalError.NoError)
                {
                    // The caller's struct is replaced only when the native call returned NoError.
                    freqLevel = frequLevel.FreqLevel;
                }

                return hErr;
            }
        }

        private static E_AuricalError DoACASetAudOutput(OutputTypeLeft out1, OutputTypeRight out2, FrequLevel freqL)
        {
            var error = E_AuricalError.NoError;
            // A local copy is needed because a struct property cannot be passed by ref to the
            // import.
            var fLevel = freqL.FreqLevel;

            if (!_ACASetAudOutput(out1, out2, ref fLevel))
            {
                error = (E_AuricalError)_ACAGetLastError();
            }

            // Written back unconditionally. ACASetAudOutput decides whether to use it.
            freqL.FreqLevel = fLevel;

            return error;
        }

        /// <summary>
        /// Sets intensities for both test channels.
        /// </summary>
        /// <param name="freqLevel">frequencies and levels for calibration and tone tests</param>
        /// <returns>Error code.</returns>
        internal E_AuricalError ACASetAudLevel(ref TFreqLevel freqLevel)
        {
            lock (_lockObject)
            {
                // Uses the same holder pattern as ACASetAudOutput, so native changes to the levels
                // can reach the caller.
                var frequLevel = new FrequLevel { FreqLevel = freqLevel };

                var hErr = (E_AuricalError)_dispatcher.Invoke(new Func<FrequLevel, E_AuricalError>(DoACASetAudLevel), new object[] { frequLevel });

                if (hErr == E_AuricalError.NoError)
                {
                    // On error the caller's struct keeps its original values.
                    freqLevel = frequLevel.FreqLevel;
                }

                return hErr;
            }
        }

        private static E_AuricalError DoACASetAudLevel(FrequLevel freqL)
        {
            var error = E_AuricalError.NoError;
            // Copied out of the property so it can be passed by ref to the import.
            var fLevel = freqL.FreqLevel;

            if (!_ACASetAudLevel(ref fLevel))
            {
                error = (E_AuricalError)_ACAGetLastError();
            }

            freqL.FreqLevel = fLevel;

            return error;
        }

        /// <summary>
        /// Enables (or disables), tone, speech or noise for both test channels. 
        /// </summary>
        /// <param name="ch1">control value for test A</param>
        /// <param name="ch2">control value for test B</param>
        /// <returns>Error code.</returns>
        internal E_AuricalError ACASetAudStimulusOn(TStimulusMode ch1, TStimulusMode ch2)
        {
            lock (_lockObject)
            {
                // Passes one mode per channel in a single dispatched call.
                return (E_AuricalError)_dispatcher.Invoke(new Func<TStimulusMode, TStimulusMode, E_AuricalError>(DoACASetAudStimulusOn), new object[] { ch1, ch2 });
            }
        }

        private static E_AuricalError DoACASetAudStimulusOn(TStimulusMode stimMode1, TStimulusMode stimMode2)
        {
            var hErr = E_AuricalError.NoError;

            if (!_ACASetAudStimulusOn(stimMode1, stimMode2))
            {
                hErr = (E_AuricalError)_ACAGetLastError();
            }

            return hErr;
        }

        /// <summary>
        /// Sets line in sensitivity for both test channels.
        /// </summary>
        /// <param name="lineSens">calibration data for both test channels</param>
        /// <returns>Error code.</returns>
        internal E_AuricalError ACASetInputLineSensitivity(ref TInputLineSensStruct lineSens)
        {
            lock (_lockObject)
            {
                // The holder shares the struct by reference with the dispatched method, so native
                // changes survive the call.
                var inputLineSens = new InputLineSens { LineSensStruct = lineSens };

                var hErr = (E_AuricalError)_dispatcher.Invoke(new Func<InputLineSens, E_AuricalError>(DoACASetInputLineSensitivity), new object[] { inputLineSens });

                if (hErr == E_AuricalError.NoError)
                {
                    // Updated only on NoError, matching the other ref wrappers.
                    lineSens = inputLineSens.LineSensStruct;
                }

                return hErr;
            }
        }

        private static E_AuricalError DoACASetInputLineSensitivity(InputLineSens lineS)
        {
            var error = E_AuricalError.NoError;
            var lineSensStruct = lineS.LineSensStruct;

            if (!_ACASetInputLineSensitivity(ref lineSensStruct))
            {
                error = (E_AuricalError)_ACAGetLastError();
            }

            // Stored back whether or not the native call succeeded.
            lineS.LineSensStruct = lineSensStruct;

            return error;
        }

        /// <summary>
        /// Gets line in sensitivity for both test channels.
        /// </summary>
        /// <param name="lineSens">calibration data for both test channels</param>
        /// <returns>Error code.</returns>
        internal E_AuricalError ACAGetInputLineSensitivity(ref TInputLineSensStruct lineSens)
        {
            lock (_lockObject)
            {
                // The caller's preset values go into the holder first, so any field the native
                // read does not fill keeps its preset value.
                var inputLineSens = new InputLineSens { LineSensStruct = lineSens };

                var hErr = (E_AuricalError)_dispatcher.Invoke(new Func<InputLineSens, E_AuricalError>(DoACAGetInputLineSensitivity), new object[] { inputLineSens });

                if (hErr == E_AuricalError.NoError)
                {
                    // This is where the values read from the device reach TryGetLineInSensitivity.
                    lineSens = inputLineSens.LineSensStruct;
                }

                return hErr;
            }
        }

        private static E_AuricalError DoACAGetInputLineSensitivity(InputLineSens lineS)
        {
            var error = E_AuricalError.NoError;
            var lineSensStruct = lineS.LineSensStruct;

            // The native function fills the local copy, which is then written back to the holder.
            if (!_ACAGetInputLineSensitivity(ref lineSensStruct))
            {
                error = (E_AuricalError)_ACAGetLastError();
            }

            lineS.LineSensStruct = lineSensStruct;

            return error;
        }

        #endregion

        #region enum E_AuricalError

        /// <summary>
        /// errors that could appear when using <code>AuricalDevice</code>.
        /// </summary>
        internal enum E_AuricalError : uint
        {
            /// <summary>
            /// NoError is the only code that HandleAuricalError and the wrappers' copy-back logic
            /// treat as success.
            /// </summary>
            NoError                         = 0,
            ReceiverFramingError            = 10,
            ReceiverOverrunError            = 11,
            ReceiverNoiseOnLineError        = 12,
            ReceiverBufferOverflow          = 13,
            ReceiverTimeoutError            = 15,
            InvalidMessageNumber            = 20,
            InvalidMessageHeader            = 21,
            InvalidData                     = 22,
            MessageTerminationError         = 23,
            TooManyCharactersInArgument     = 30,
            TooFewDataInStreamArgument      = 31,
            TooManyDataInStreamArgument     = 32,
            DataArgumentOutOfValidRange     = 33,
            ToFewDataInHexbyteDataBlock     = 34,
            ReqDataNotAvailable             = 35,
            InvalidDataInInputBuffer        = 36,
            OutOfMemory                     = 40,
            ChecksumError                   = 50,
            FlashVerifyError                = 51,
            InvalidDownloadedProgram        = 52,
            CalibrationCheckSumError        = 53,
            DSPTimeout                      = 60,
            DSPPageStoreError               = 61,
            ModuleNotEnabled                = 90,
            ModuleNotInitialized            = 91,
            UnknownInternalError            = 99,
            InstrumentTimeout               = 200,
            WriteCommError                  = 201,
            OpenCommError                   = 202,
            SetCommStateError               = 203,
            BuildCommDCBError               = 204,
            UserNotLoggedIn                 = 205,
            Rx_InvalidData                  = 207,
            Rx_InvalidHeader                = 208,
            Rx_TooBigStream                 = 209,
            Rx_RangeERR                     = 210,
            Rx_TermERR                      = 211,
            Rx_IncompleteBlock              = 212,
            Rx_ReadCommError                = 213,
            Rx_UnexpectedMessage            = 214,
            Rx_CheckSumError                = 215,
            CloseCommError                  = 216,
            ParamError                      = 217,
            /// <summary>
            /// AcConnect accepts this code as success after login and after initialisation, but
            /// HandleAuricalError throws on it.
            /// </summary>
            SelfTestStatusError             = 219,
            Rx_BadEscSequence               = 220,
            Rx_Overflow                     = 221,
            Rx_Overrun                      = 222,
            Rx_ParityError                  = 223,
            Rx_FramingError                 = 224,
            Rx_BreakDetected                = 225,
            Tx_Full                         = 226,
            ModeError                       = 227,
            OldFirmware                     = 228,
            UnknownError                    = 255,
            /// <summary>
            /// AcIsInstalled treats this code and the next one as meaning the driver is not
            /// installed.
            /// </summary>
            AuricalDrvMethodNotSupported    = 512,
            AuricalDrvNotInstalled          = 513,
            AuricalDrvException             = 514,
        }

        #endregion

        /// <summary>
        /// Passed by ref to native code. C# structs default to sequential layout, so the field
        /// order here is the memory layout the library receives.
        /// </summary>
        internal struct TFreqLevel
        {
            internal int Freq1;
            internal int Freq2;
            internal int Level1;
            internal int Level2;
        }

        internal struct TInputLineSensStruct
        {
            /// <summary>
            /// CD1 and CD2 hold the line-in values for test channels A and B, in the order
            /// SetLineInSensitivity takes them.
            /// </summary>
            public int CD1;
            public int CD2;
        }

        /// <summary>
        /// The value written back by ACAInitAud tells which firmware protocol the device uses.
        /// </summary>
        internal enum TProtocol : uint
        {
            FW112 = 0,      // Firmware 1.12 protocol
            FW114 = 1       // Firmware 1.14 protocol
        }

        internal enum TStimulusMode
        {
            /// <summary>
            /// TryMute uses only sm_Off and sm_On.
            /// </summary>
            sm_Off = 0,     // stimulus off
            sm_On = 1,      // stimulus on
            sm_Bekesy = 2   // bekesy mode
        }

        /// <summary>
        /// All five buffers start with capacity 32, matching the 32-character size declared on the
        /// native import's string parameters.
        /// </summary>
        private class StringContainer
        {
            public StringContainer()
            {
                Name = new StringBuilder(32);
                MonVersion = new StringBuilder(32);
                Version = new StringBuilder(32);
                SerialNo = new StringBuilder(32);
                DllVersion = new StringBuilder(32);
            }

            public StringBuilder Name { get; set; }

            public StringBuilder MonVersion { get; set; }

            public StringBuilder Version { get; set; }

            public StringBuilder SerialNo { get; set; }

            public StringBuilder DllVersion { get; set; }
        }

        /// <summary>
        /// A mutable holder that lets DoACAInitAud return the native initialized flag and protocol
        /// through the dispatcher's object array.
        /// </summary>
        private class InitAud
        {
            public bool Initialized { get; set; }

            public TProtocol Protocol { get; set; }
        }

        /// <summary>
        /// A reference wrapper around TFreqLevel, so a struct written by native code inside the
        /// dispatcher can still be read by the calling wrapper.
        /// </summary>
        private class FrequLevel
        {
            public TFreqLevel FreqLevel { get; set; }
        }

        /// <summary>
        /// A reference wrapper around the line-sensitivity struct, used by both the set and get
        /// wrappers for the same reason as FrequLevel.
        /// </summary>
        private class InputLineSens
        {
            public TInputLineSensStruct LineSensStruct { get; set; }
        }

        public void Dispose()
        {
            // The state machine is shut down first, while the dispatcher still exists.
            _acStateMachine.FireShutdown();

            if (_dispatcher != null)
            {
                _dispatcher.Dispose();
            }

            // Cleared after disposal, so a second Dispose skips the dispatcher and only fires
            // shutdown again.
            _dispatcher = null;

            GC.SuppressFinalize(this);
        }
    }
}
