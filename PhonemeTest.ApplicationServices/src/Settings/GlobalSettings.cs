/*
 * Exposes the application settings to the UI as one bindable object: nearly every property reads
 * and writes the injected IApplicationSettings and raises PropertyChanged with its own name. A few
 * properties differ: ApplicationAttenuation lives only in this object and starts at zero,
 * HasSecondScreen is computed from the screens present, and EnableSecondScreen, GlobalVolumeOffset
 * and ApplicationExportPath store without notifying. Changing Language also switches the
 * translation manager, which the constructor does once at start. Setting
 * SecondScreenTabletPortNumber also rewrites the firewall rules and HTTP URL reservations for the
 * port through a netsh batch, then waits for it and throws on failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Security.Principal;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.Windows;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;

namespace Norlebex.PhonemeTest.ApplicationServices.Settings
{
    public class GlobalSettings : IGlobalSettings, INotifyPropertyChanged
    {
        private readonly IApplicationSettings _applicationSettings;
        private readonly ITranslationManager _translationManager;
        private readonly ILogService _logService;
        /// <summary>
        /// Kept in memory only, not in IApplicationSettings, so it resets to 0 with every new
        /// instance.
        /// </summary>
        private int _applicationAttenuation;
        /// <summary>
        /// Port as text from before the latest SecondScreenTabletPortNumber change; null until the
        /// first change, and used to remove the old URL reservation.
        /// </summary>
        private string _lastPort;

        public GlobalSettings([LogServiceNameAttribute] ILogService logService, IApplicationSettings applicationSettings, ITranslationManager translationManager)
        {
            _logService = Guard.ArgumentNotNull(logService, "logService");
            _applicationSettings = Guard.ArgumentNotNull(applicationSettings, "applicationSettings");
            _translationManager = Guard.ArgumentNotNull(translationManager, "translationManager");
            
            // Brings the translation manager in line with the stored language before any binding
            // reads this object.
            SetActualLanguage();

            _applicationAttenuation = 0;
         }

        /// <summary>
        /// The setter stores first so that SetActualLanguage, which reads Language back, sees the
        /// new culture; PropertyChanged follows after the switch.
        /// </summary>
        public CultureInfo Language
        {
            get { return _applicationSettings.Language; }
            set
            {
                _applicationSettings.Language = value;
                SetActualLanguage();
                PropertyChanged.Notify(this, "Language");
            }
        }

        public IEnumerable<CultureInfo> SupportedLanguages
        {
            get { return _applicationSettings.SupportedLanguages; }
        }

        /// <summary>
        /// Passed straight through; no range is enforced here.
        /// </summary>
        public int MaxSystemOutput
        {
            get{ return _applicationSettings.MaxSystemOutput; }
            set
            {
                _applicationSettings.MaxSystemOutput = value;
                PropertyChanged.Notify(this, "MaxSystemOutput");
            }
        }

        public int ApplicationAttenuation
        {
            get { return _applicationAttenuation; }
            set
            {
                _applicationAttenuation = value;
                PropertyChanged.Notify(this, "ApplicationAttenuation");
            }
        }

        /// <summary>
        /// Stored without raising PropertyChanged, unlike most setters here.
        /// </summary>
        public bool EnableSecondScreen
        {
            get { return _applicationSettings.EnableSecondScreen; }
            set
            {
                _applicationSettings.EnableSecondScreen = value;
            }
        }

        /// <summary>
        /// True when more than one screen is reported; it is computed on each read and never
        /// notified.
        /// </summary>
        public bool HasSecondScreen
        {
            get { return ScreenInfo.AllScreens.Length > 1; }
        }

        /// <summary>
        /// This property and ApplicationExportPath pass straight through without raising
        /// PropertyChanged.
        /// </summary>
        public int GlobalVolumeOffset
        {
            get => _applicationSettings.GlobalVolumeOffset;
            set => _applicationSettings.GlobalVolumeOffset = value;
        }

        public string ApplicationExportPath
        {
            get => _applicationSettings.ApplicationExportPath;
            set => _applicationSettings.ApplicationExportPath = value;
        }

        public bool IsAuricalSoundOutputDevice
        {
            get => _applicationSettings.IsAuricalSoundOutputDevice;
            set
            {
                _applicationSettings.IsAuricalSoundOutputDevice = value;
                PropertyChanged.Notify(this, "IsAuricalSoundOutputDevice");
            }
        }

        public bool IsSurroundSoundSystem
        {
            get { return _applicationSettings.IsSurroundSoundSystem; }
            set
            {
                _applicationSettings.IsSurroundSoundSystem = value;
                PropertyChanged.Notify(this, "IsSurroundSoundSystem");
            }
        }

        public string AudioDeviceId
        {
            get { return _applicationSettings.AudioDeviceId; }
            set
            {
                _applicationSettings.AudioDeviceId = value;
                PropertyChanged.Notify(this, "AudioDeviceId");
            }
        }

        /// <summary>
        /// Volume and mute values are passed through unchanged; no clamping happens here.
        /// </summary>
        public double MasterVolume
        {
            get { return _applicationSettings.MasterVolume; }
            set
            {
                _applicationSettings.MasterVolume = value;
                PropertyChanged.Notify(this, "MasterVolume");
            }
        }

        public double ApplicationVolume
        {
            get { return _applicationSettings.ApplicationVolume; }
            set
            {
                _applicationSettings.ApplicationVolume = value;
                PropertyChanged.Notify(this, "ApplicationVolume");
            }
        }

        public bool MasterMute
        {
            get { return _applicationSettings.MasterMute; }
            set
            {
                _applicationSettings.MasterMute = value;
                PropertyChanged.Notify(this, "MasterMute");
            }
        }

        public bool ApplicationMute
        {
            get { return _applicationSettings.ApplicationMute; }
            set
            {
                _applicationSettings.ApplicationMute = value;
                PropertyChanged.Notify(this, "ApplicationMute");
            }
        }

        public bool EnableAllDistinctionSequences
        {
            get { return _applicationSettings.EnableAllDistinctionSequences; }
            set
            {
                _applicationSettings.EnableAllDistinctionSequences = value;
                PropertyChanged.Notify(this, "EnableAllDistinctionSequences");
            }
        }

        public bool EnableSupportLogConfiguration
        {
            get { return _applicationSettings.EnableSupportLogConfiguration; }
            set
            {
                _applicationSettings.EnableSupportLogConfiguration = value;
                PropertyChanged.Notify(this, "EnableSupportLogConfiguration");
            }
        }

        public bool StartTestsInTrainingModeDefault
        {
            get { return _applicationSettings.StartTestsInTrainingModeDefault; }
            set
            {
                _applicationSettings.StartTestsInTrainingModeDefault = value;
                PropertyChanged.Notify(this, "StartTestsInTrainingModeDefault");
            }
        }

        public bool StartTestInShortModeDefault
        {
            get => _applicationSettings.StartTestInShortModeDefault;
            set
            {
                _applicationSettings.StartTestInShortModeDefault = value;
                PropertyChanged.Notify(this, "StartTestInShortModeDefault");
            }
        }

        public bool StartInSelfTestModeDefault
        {
            get { return _applicationSettings.StartInSelfTestModeDefault; }
            set
            {
                _applicationSettings.StartInSelfTestModeDefault = value;
                PropertyChanged.Notify(this, "StartInSelfTestModeDefault");
            }
        }

        public bool ShowFeedbackInTrainingMode
        {
            get { return _applicationSettings.ShowFeedbackInTrainingMode; }
            set
            {
                _applicationSettings.ShowFeedbackInTrainingMode = value;
                PropertyChanged.Notify(this, "ShowFeedbackInTrainingMode");
            }
        }

        public bool EnableRemoteInterfaceHost
        {
            get => _applicationSettings.EnableRemoteInterfaceHost;
            set
            {
                _applicationSettings.EnableRemoteInterfaceHost = value;
                PropertyChanged.Notify(this, "EnableRemoteInterfaceHost");
            }
        }

        /// <summary>
        /// The old value is captured before the new one is stored so RemoteAccessRegistration can
        /// compare the two ports. Exceptions from the registration leave the setter after the new
        /// port is stored and PropertyChanged has fired.
        /// </summary>
        public int SecondScreenTabletPortNumber
        {
            get { return _applicationSettings.SecondScreenTabletPortNumber; }
            set
            {
                _lastPort = _applicationSettings.SecondScreenTabletPortNumber.ToInvariantString();
                _applicationSettings.SecondScreenTabletPortNumber = value;
                PropertyChanged.Notify(this, "SecondScreenTabletPortNumber");
                RemoteAccessRegistration();
            }
        }

        public bool HasBroadbandCalibrationSeen
        {
            get => _applicationSettings.HasBroadbandCalibrationSeen;
            set
            {
                _applicationSettings.HasBroadbandCalibrationSeen = value;
                PropertyChanged.Notify(this, "HasBroadbandCalibrationSeen");
            }
        }

        public bool HasSpectralCheckSeen
        {
            get => _applicationSettings.HasSpectralCheckSeen;
            set
            {
                _applicationSettings.HasSpectralCheckSeen = value;
                PropertyChanged.Notify(this, "HasSpectralCheckSeen");
            }
        }

        public bool ShowPreviewResultsAfterTest
        {
            get => _applicationSettings.ShowPreviewResultsAfterTest;
            set
            {
                _applicationSettings.ShowPreviewResultsAfterTest = value;
                PropertyChanged.Notify(this, "ShowPreviewResultsAfterTest");
            }
        }

        public bool AnonymousStatisticsAllowed
        {
            get => _applicationSettings.AnonymousStatisticsAllowed;
            set
            {
                _applicationSettings.AnonymousStatisticsAllowed = value;
                PropertyChanged.Notify(this, "AnonymousStatisticsAllowed");
            }
        }

        /// <summary>
        /// Kept as text; no date parsing or validation happens here.
        /// </summary>
        public string DateOfLastCalibration
        {
            get => _applicationSettings.DateOfLastCalibration;
            set
            {
                _applicationSettings.DateOfLastCalibration = value;
                PropertyChanged.Notify(this, "DateOfLastCalibration");
            }
        }

        public bool IsInitialInstructionHasBeenSeenChecked
        {
            get => _applicationSettings.IsInitialInstructionHasBeenSeenChecked;
            set
            {
                _applicationSettings.IsInitialInstructionHasBeenSeenChecked = value;
                PropertyChanged.Notify(this, "IsInitialInstructionHasBeenSeenChecked");
            }
        }
        
        private void RemoteAccessRegistration()
        {
            // /C makes cmd run the chained commands and then exit, which the WaitForExit below
            // depends on.
            string cmd = "/C ";
            _logService.Debug("Update firewall rule for PhonemeTest RemoteInterface.");

            // Deleting the rule by name first keeps repeated calls from piling up duplicate rules.
            cmd +=
                "netsh advfirewall firewall delete rule name=\"PhonemeTest RemoteInterface\"";
            cmd += " & netsh advfirewall firewall add rule name=\"PhonemeTest RemoteInterface\" " +
                   "dir=in action=allow profile=any description=\"PhonemeTest RemoteInterface\" protocol=TCP localport=";
            cmd += _applicationSettings.SecondScreenTabletPortNumber.ToInvariantString();
            cmd += " & netsh advfirewall firewall add rule name=\"PhonemeTest RemoteInterface\" " +
                   "dir=out action=allow profile=any description=\"PhonemeTest RemoteInterface\" protocol=TCP localport=";
            cmd += _applicationSettings.SecondScreenTabletPortNumber.ToInvariantString();

            // The old reservation is removed only when a previous port is known and differs;
            // setting the same port again skips the delete but still re-adds the reservation.
            if (!string.IsNullOrEmpty(_lastPort) && _lastPort != _applicationSettings.SecondScreenTabletPortNumber.ToInvariantString())
            {
                _logService.DebugFormat("Deregister port {0}", _lastPort);
                // The marker text in the URL is replaced by the previous port number.
                cmd += @" & netsh http delete urlacl url=http://+:9old/".Replace("9old", _lastPort);
            }

            _logService.DebugFormat("Register port {0}", _applicationSettings.SecondScreenTabletPortNumber.ToInvariantString());

            // The SID is translated to the account name that this machine reports, and that name
            // is used in the user= argument.
            const string sddl = @"S-1-1-0";
            var sid = new SecurityIdentifier(sddl);
            var batchUser = sid.Translate(typeof(NTAccount)).ToString();

            cmd += (@" & netsh http add urlacl url=http://+:9new/ user=" + batchUser)
                .Replace("9new", _applicationSettings.SecondScreenTabletPortNumber.ToInvariantString());
            var startInfo = new ProcessStartInfo("cmd", cmd);

            // Only above major version 5 is the runas verb used, with UseShellExecute enabled as
            // that verb needs and the window hidden.
            if (System.Environment.OSVersion.Version.Major > 5)
            {
                startInfo.Verb = "runas";
                startInfo.UseShellExecute = true;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            }
            // A null process is reported as a registration failure.
            var proc = Process.Start(startInfo);
            if (proc == null)
                throw new Exception("Unable to register port " + _applicationSettings.SecondScreenTabletPortNumber);

            // Waits at most 5000 ms for cmd to exit and throws on timeout.
            if (!proc.WaitForExit(5000))
                throw new Exception("Unable to register port " + _applicationSettings.SecondScreenTabletPortNumber + " (timeout)");
        }

        /// <summary>
        /// Switches only when the translation manager's language differs and the stored culture is
        /// specific: a neutral de is skipped, while de-DE is applied.
        /// </summary>
        private void SetActualLanguage()
        {
            if (!_translationManager.Language.Equals(Language) && !Language.IsNeutralCulture)
            {
                _logService.DebugFormat("Change current language from {0} to {1}", _translationManager.Language, Language);
                _translationManager.ChangeLanguage(Language);
            }
        }

        /// <summary>
        /// Raised by the setters above through Notify, with the property name given as a string.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
