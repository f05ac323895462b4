/*
 * Connects an AppSettingsHandler, which holds the settings in memory, to AppSettingsFile, which
 * reads and writes them as XML. Load and LoadWithBackupStrategy replace the handler's settings and
 * record the file's write time. Save writes the handler's current settings and clears its modified
 * flag only when the write succeeds. Every swap or save holds the handler's SyncRoot, so edits
 * made through the handler cannot interleave with them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Norlebex.Core.Settings.Internal;

namespace Norlebex.Core.Settings
{
    public static class AppSettingsControlFactory
    {
        public static IAppSettingsControl Create(IEncryptionProvider encryptionProvider, IEnumConversionProvider enumConversionProvider)
        {
            var appSettingsHandler = new AppSettingsHandler(encryptionProvider, enumConversionProvider);
            return new AppSettingsControl(appSettingsHandler);
        }
    }
}

namespace Norlebex.Core.Settings.Internal
{
    public class AppSettingsControl : IAppSettingsControl
    {
        readonly AppSettingsHandler _appSettingsHandler;
        /// <summary>
        /// Write time of the file last loaded or saved; DateTime.MinValue after Clear or a failed
        /// load.
        /// </summary>
        DateTime _lastSavingDate;

        public AppSettingsControl(AppSettingsHandler appSettingsHandler)
        {
            _appSettingsHandler = appSettingsHandler;
            // Starting from an empty list means handler lookups never meet a null AppSettings.
            SetEmptyAppSettings();
        }

        public void LoadWithBackupStrategy(string fileName)
        {
            AppSettings appSettings;
            DateTime lastSavingDate;
            var success = AppSettingsFile.LoadWithBackupStrategy(fileName, out appSettings, out lastSavingDate);
            if (success)
            {
                SetAppSettings(appSettings, lastSavingDate);
            }
            else
            {
                // A failed load discards the settings held before instead of keeping them.
                SetEmptyAppSettings();
            }
        }

        public void Load(string fileName)
        {
            AppSettings appSettings;
            DateTime lastSavingDate;
            // Exceptions from opening or parsing the file are not caught here and leave the
            // current settings in place.
            bool success = AppSettingsFile.Load(fileName, out appSettings, out lastSavingDate);
            if (success)
            {
                this.SetAppSettings(appSettings, lastSavingDate);
            }
            else
            {
                this.SetEmptyAppSettings();
            }
        }

        public void Save(string fileName)
        {
            lock (_appSettingsHandler.SyncRoot)
            {
                Action setUnmodified;
                var appSettings = this._appSettingsHandler.GetAppSettings(out setUnmodified);

                DateTime lastSaveDate;
                var success = AppSettingsFile.Save(fileName, appSettings, out lastSaveDate);
                if (success)
                {
                    // The flag is cleared only after the write succeeded; a failed save leaves
                    // IsModified set and the saving date unchanged.
                    setUnmodified();
                    _lastSavingDate = lastSaveDate;
                }
            }
        }

        public void Clear()
        {
            this.SetEmptyAppSettings();
        }

        public DateTime DateLastModified
        {
            get
            {
                lock (_appSettingsHandler.SyncRoot)
                {
                    // Example: after an edit that follows a save, this returns the in-memory edit
                    // time; right after a save it returns the file's write time.
                    return _appSettingsHandler.IsModified ? _appSettingsHandler.LastModificationDate : _lastSavingDate;
                }
            }
        }

        public IAppSettingsHandler AppSettingsHandler
        {
            get { return _appSettingsHandler; }
        }

        private void SetEmptyAppSettings()
        {
            this.SetAppSettings(new AppSettings {AllSettings = new List<AppSetting>()}, DateTime.MinValue);
        }

        private void SetAppSettings(AppSettings appSettings, DateTime lastSaveDate)
        {
            lock (_appSettingsHandler.SyncRoot)
            {
                this._appSettingsHandler.SetAppSettings(appSettings);
                _lastSavingDate = lastSaveDate;
            }
        }
    }
}
