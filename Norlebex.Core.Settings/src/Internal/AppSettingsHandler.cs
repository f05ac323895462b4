/*
 * Keeps all settings in memory as a list of key and value-array entries and implements typed reads
 * and writes over it. Every typed method funnels into TryGetValues or SetValues, which take the
 * internal lock, count the entries for the key and act only on exactly one (or none, for a new
 * write). Values are stored boxed and read back with an unboxing cast, so a read succeeds only for
 * the type that was written. Writes set a modified flag and timestamp, which AppSettingsControl
 * clears after a successful save while holding SyncRoot.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlebex.Core.Settings.Internal
{
    public class AppSettingsHandler : IAppSettingsHandler
    {
        readonly IEncryptionProvider _encryptionProvider;
        readonly IEnumConversionProvider _enumConversionProvider;
        readonly object _lockObject = new object();
        AppSettings _appSettings;
        bool _isModified;
        DateTime _lastModificationDate;

        public AppSettingsHandler(IEncryptionProvider encryptionProvider, IEnumConversionProvider enumConversionProvider)
        {
            this._encryptionProvider = encryptionProvider.ArgumentNotNull("encryptionProvider");
            this._enumConversionProvider = enumConversionProvider.ArgumentNotNull("enumConversionProvider");
        }

        /// <summary>
        /// The same lock the typed methods take, so callers can keep edits out while they replace
        /// or serialize the whole settings object.
        /// </summary>
        public object SyncRoot
        {
            get { return _lockObject; }
        }

        /// <summary>
        /// Takes no lock itself; the caller holds SyncRoot. The flag is left for the caller to
        /// clear through setUnmodified once the data has been written.
        /// </summary>
        public AppSettings GetAppSettings(out Action setUnmodified)
        {
            setUnmodified = () => _isModified = false;
            return _appSettings;
        }

        /// <summary>
        /// Also unlocked and relying on the caller's SyncRoot; the last modification date is left
        /// as it was.
        /// </summary>
        public void SetAppSettings(AppSettings appSettings)
        {
            this._appSettings = appSettings;
            _isModified = false;
        }

        public bool IsModified { get { return _isModified; } }

        public DateTime LastModificationDate { get { return _lastModificationDate; } }

        public ICollection<string> GetKeys()
        {
            lock (_lockObject)
            {
                var allSettings = _appSettings.AllSettings;
                if (allSettings == null || allSettings.Count == 0)
                {
                    return new string[0];
                }

                var keys = allSettings.Select(setting => setting.Key);
                // Snapshot array in which a duplicated key appears once per entry.
                return keys.ToArray();
            }
        }

        public bool KeyExists(string key)
        {
            lock (_lockObject)
            {
                var keyMatchingSettings = _appSettings.AllSettings.Where(l => l.Key == key);
                // Duplicated keys count as absent, matching the reads and writes that refuse them.
                return keyMatchingSettings.Count() == 1;
            }
        }

        public Type GetKeyType(string key)
        {
            object settingValue;
            if (TryGetValue(key, out settingValue))
            {
                return settingValue.GetType();
            }
            // Missing, duplicated or unreadable keys report System.Reflection.Missing; otherwise
            // the runtime type of the first value, e.g. System.Int32 for a stored 5.
            return Type.Missing.GetType();
        }

        public bool TryGetStringValues(string key, out string[] values)
        {
            return TryGetValues(key, out values);
        }

        public bool TryGetStringValue(string key, out string value)
        {
            bool result = TryGetValue(key, out value);
            // Runs even after a failed lookup, so the out value is never null; a stored null also
            // becomes an empty string and keeps success.
            if (value == null)
            {
                value = string.Empty;
            }
            return result;
        }

        public bool TryGetEncryptedStringValue(string key, out string value)
        {
            var result = TryGetStringValue(key, out value);

            try
            {
                // Decrypt is attempted even after a failed lookup, on the empty string, and result
                // stays false; any exception from the provider turns into null and false.
                value = _encryptionProvider.Decrypt(value);
            }
            catch (Exception)
            {
                value = null;
                result = false;
            }

            return result;
        }

        public bool TryGetIntValues(string key, out int[] values)
        {
            return TryGetValues(key, out values);
        }

        public bool TryGetIntValue(string key, out int value)
        {
            return TryGetValue(key, out value);
        }

        public bool TryGetBoolValues(string key, out bool[] values)
        {
            return TryGetValues(key, out values);
        }

        public bool TryGetBoolValue(string key, out bool value)
        {
            return TryGetValue(key, out value);
        }

        public bool TryGetDateTimeValues(string key, out DateTime[] values)
        {
            return TryGetValues(key, out values);
        }

        public bool TryGetDateTimeValue(string key, out DateTime value)
        {
            return TryGetValue(key, out value);
        }

        public bool TryGetDoubleValues(string key, out double[] values)
        {
            return TryGetValues(key, out values);
        }

        public bool TryGetDoubleValue(string key, out double value)
        {
            return TryGetValue(key, out value);
        }

        public bool TryGetEnumValue<T>(string key, out T value) where T : struct
        {
            string textValue;
            if (TryGetStringValue(key, out textValue))
            {
                // A stored name that does not parse still returns true, with default(T), so true
                // means only that the key holds a string.
                if (!_enumConversionProvider.TryStringToEnum(textValue, out value))
                {
                    value = default(T);
                }
                return true;
            }
            else
            {
                value = default(T);
                return false;
            }
        }

        public bool TryGetEnumValues<T>(string key, out T[] values) where T : struct
        {
            string[] textValues;
            if (TryGetStringValues(key, out textValues))
            {
                values = new T[textValues.Length];
                for (int i = 0; i < textValues.Length; i++)
                {
                    if (!_enumConversionProvider.TryStringToEnum(textValues[i], out values[i]))
                    {
                        // Each unparsable element becomes default(T) on its own; the others keep
                        // their parsed value.
                        values[i] = default(T);
                    }
                }
                return true;
            }
            else
            {
                // Failure yields a one-element array of default(T), not null.
                values = new[] { default(T) };
                return false;
            }
        }

        public bool SetStringValues(string key, params string[] values)
        {
            return SetValues(key, values);
        }

        public bool SetEncryptedStringValue(string key, string value)
        {
            try
            {
                value = _encryptionProvider.Encrypt(value);
            }
            catch (Exception)
            {
                return false;
            }

            return SetStringValues(key, value);
        }

        public bool SetIntValues(string key, params int[] values)
        {
            return SetValues(key, values);
        }

        public bool SetBoolValues(string key, params bool[] values)
        {
            return SetValues(key, values);
        }

        public bool SetDateTimeValues(string key, params DateTime[] values)
        {
            return SetValues(key, values);
        }

        public bool SetDoubleValues(string key, params double[] values)
        {
            return SetValues(key, values);
        }

        public bool SetEnumValues<T>(string key, params T[] values) where T : struct
        {
            // Every value is converted before anything is written, so a throwing converter leaves
            // the stored setting untouched.
            string[] convertedValues = new string[values.Length];
            try
            {
                for (int i = 0; i < values.Length; i++)
                {
                    convertedValues[i] = _enumConversionProvider.EnumToString(values[i]);
                }
                return SetStringValues(key, convertedValues);
            }
            catch
            {
                return false;
            }
        }

        public bool RemoveValue(string key)
        {
            lock (_lockObject)
            {
                // Removes every entry with the key, duplicates included. SetModified is not
                // called, so IsModified and the modification date stay as they were.
                return _appSettings.AllSettings.RemoveAll(setting => setting.Key == key) > 0;
            }
        }

        public string EncryptString(string valueToEncrypt)
        {
            // Plain passthrough, so provider exceptions reach the caller.
            return _encryptionProvider.Encrypt(valueToEncrypt);
        }

        public string DecryptString(string valueToDecrypt)
        {
            return _encryptionProvider.Decrypt(valueToDecrypt);
        }

        private bool TryGetValues<T>(string key, out T[] returnValues)
        {
            lock (_lockObject)
            {
                // Counting first lets duplicates fail here, before Single, which would throw on
                // more than one match.
                var numberOfFoundSettings = _appSettings.AllSettings.Count(setting => setting.Key == key);
                if (numberOfFoundSettings > 1)
                {
                    returnValues = null;
                    return false;
                }
                
                if (numberOfFoundSettings < 1)
                {
                    returnValues = null;
                    return false;
                }

                AppSetting setting = _appSettings.AllSettings.Single(it => it.Key == key);
                if (setting.Values == null)
                {
                    // A setting with no value array fails but still returns one default element
                    // instead of null.
                    returnValues = new[] { default(T) };
                    return false;
                }
                T[] convertedValues = new T[setting.Values.Length];
                try
                {
                    for (int i = 0; i < setting.Values.Length; i++)
                    {
                        // Unboxing cast: a 5 written by SetIntValues and read as double throws
                        // InvalidCastException and ends in false with null.
                        convertedValues[i] = (T)(setting.Values[i]);
                    }
                }
                catch (Exception)
                {
                    returnValues = null;
                    return false;
                }

                returnValues = convertedValues;
            }

            return true;
        }

        private bool TryGetValue<T>(string key, out T returnValue)
        {
            T[] values;
            // Example: values {3, 7} read as int give 3 and true; a key written with an empty
            // params list gives default and false here, while TryGetValues on it returns an empty
            // array and true.
            bool success = TryGetValues(key, out values);
            // Only the first value is taken; an empty value array counts as failure.
            returnValue = values != null && values.Length > 0 ? values[0] : default(T);
            return success && values.Length > 0;
        }

        private bool SetValues<T>(string key, params T[] values)
        {
            // The lambda ignores its argument and boxes the captured values into a new object
            // array, so later changes to the caller's array do not reach the store.
            Func<T[], object[]> toSet = param => Enumerable.Range(0, values.Length).Select(i => (object)values[i]).ToArray();
            lock (_lockObject)
            {
                int numberOfFoundSettings = _appSettings.AllSettings.Count(setting => setting.Key == key);
                // A missing key is appended as a new entry, a single match is overwritten in
                // place, and duplicates are refused and left unchanged.
                if (numberOfFoundSettings <= 0)
                {
                    _appSettings.AllSettings.Add(new AppSetting { Key = key, Values = toSet(values) });
                    SetModified();
                }
                else if (numberOfFoundSettings == 1)
                {
                    var setting = _appSettings.AllSettings.Single(it => it.Key == key);
                    setting.Values = toSet(values);
                    SetModified();
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        private void SetModified()
        {
            _isModified = true;
            // Local time, the same kind as the file write times AppSettingsControl reports in its
            // place after a save.
            _lastModificationDate = DateTime.Now;
        }

    }
}
