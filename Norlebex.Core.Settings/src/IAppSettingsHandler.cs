/*
 * Contract for typed access to settings stored by key, each key holding an array of values.
 * Singular getters read the first stored value and plural ones read all of them. Try methods
 * report a failed lookup through their bool result.
 */
using System;
using System.Collections.Generic;

namespace Norlebex.Core.Settings
{
    public interface IAppSettingsHandler
    {
        ICollection<string> GetKeys();

        /// <returns>true, if there is exactly one setting with this key</returns>
        bool KeyExists(string key);

        Type GetKeyType(string key);

        bool TryGetStringValues(string key, out string[] values);

        bool TryGetStringValue(string key, out string value);

        bool TryGetEncryptedStringValue(string key, out string value);

        bool TryGetIntValues(string key, out int[] values);

        bool TryGetIntValue(string key, out int value);

        bool TryGetBoolValues(string key, out bool[] values);

        bool TryGetBoolValue(string key, out bool value);

        bool TryGetDateTimeValues(string key, out DateTime[] values);

        bool TryGetDateTimeValue(string key, out DateTime value);

        bool TryGetDoubleValues(string key, out double[] values);

        bool TryGetDoubleValue(string key, out double value);

        /// <summary>
        /// In AppSettingsHandler the enum Try methods return true once strings are stored, giving
        /// default values for names that fail to parse.
        /// </summary>
        bool TryGetEnumValue<T>(string key, out T value) where T : struct;

        bool TryGetEnumValues<T>(string key, out T[] value) where T : struct;

        bool SetStringValues(string key, params string[] values);

        bool SetEncryptedStringValue(string key, string value);

        bool SetIntValues(string key, params int[] values);

        bool SetBoolValues(string key, params bool[] values);

        bool SetDateTimeValues(string key, params DateTime[] values);

        bool SetDoubleValues(string key, params double[] values);

        bool SetEnumValues<T>(string key, params T[] values) where T : struct;

        bool RemoveValue(string key);

        /// <summary>
        /// In AppSettingsHandler these pass provider exceptions straight to the caller, unlike the
        /// encrypted Try and Set methods.
        /// </summary>
        string EncryptString(string valueToEncrypt);

        string DecryptString(string valueToDecrypt);
    }
}
