/*
 * Typed getters over IAppSettingsHandler that turn a failed TryGet lookup into a caller-supplied
 * default. The CultureInfo and TimeSpan helpers ride on the string and double storage. For the
 * plain types a lookup fails when the key is missing, duplicated, holds no values or holds values
 * of another type, and each of those cases yields defaultValue.
 */
using System;
using System.Globalization;

namespace Norlebex.Core.Settings
{
    public static class AppSettingsHandlerExtensions
    {
        public static bool GetBoolValue(this IAppSettingsHandler appSettingsHandler, string key, bool defaultValue)
        {
            bool result;
            if (!appSettingsHandler.TryGetBoolValue(key, out result))
            {
                result = defaultValue;
            }
            return result;
        }

        public static string GetStringValue(this IAppSettingsHandler appSettingsHandler, string key, String defaultValue)
        {
            string result;
            if (!appSettingsHandler.TryGetStringValue(key, out result))
            {
                result = defaultValue;
            }
            return result;
        }

        public static string[] GetStringValues(this IAppSettingsHandler appSettingsHandler, string key, string[] defaultValue)
        {
            string[] result;
            if (!appSettingsHandler.TryGetStringValues(key, out result))
            {
                result = defaultValue;
            }
            return result;
        }

        public static DateTime GetDateTimeValue(this IAppSettingsHandler appSettingsHandler, string key, DateTime defaultValue)
        {
            DateTime result;
            if (!appSettingsHandler.TryGetDateTimeValue(key, out result))
            {
                result = defaultValue;
            }
            return result;
        }

        public static int GetIntValue(this IAppSettingsHandler appSettingsHandler, string key, int defaultValue)
        {
            int result;
            if (!appSettingsHandler.TryGetIntValue(key, out result))
            {
                result = defaultValue;
            }
            return result;
        }

        public static double GetDoubleValue(this IAppSettingsHandler appSettingsHandler, string key, double defaultValue)
        {
            double result;
            if (!appSettingsHandler.TryGetDoubleValue(key, out result))
            {
                result = defaultValue;
            }
            return result;
        }

        /// <summary>
        /// Falls back both when the key is absent and when the provider's Decrypt throws.
        /// </summary>
        public static string GetEncryptedStringValue(this IAppSettingsHandler appSettingsHandler, string key, string defaultValue)
        {
            string result;
            if (!appSettingsHandler.TryGetEncryptedStringValue(key, out result))
            {
                result = defaultValue;
            }
            return result;
        }

        public static TEnum GetEnumValue<TEnum>(this IAppSettingsHandler appSettingsHandler, string key, TEnum defaultValue) where TEnum : struct
        {
            TEnum result;
            // TryGetEnumValue reports success whenever a string is stored, even one that does not
            // parse, so an unknown name yields default(TEnum) here instead of defaultValue.
            if (!appSettingsHandler.TryGetEnumValue(key, out result))
            {
                result = defaultValue;
            }
            return result;
        }

        public static CultureInfo GetCultureInfoValue(this IAppSettingsHandler appSettingsHandler, string key, CultureInfo defaultValue)
        {
            string textValue;
            if (appSettingsHandler.TryGetStringValue(key, out textValue))
            {
                // The text is a culture name as written by SetCultureInfoValue, e.g. "de-DE"; an
                // empty string gives the invariant culture, and an unknown name throws
                // CultureNotFoundException out of this method.
                return CultureInfo.GetCultureInfo(textValue);
            }
            else
            {
                return defaultValue;
            }
        }

        public static void SetCultureInfoValue(this IAppSettingsHandler appSettingsHandler, string key, CultureInfo value)
        {
            // Stored as a single string that replaces any earlier values; a null value throws
            // before anything is stored.
            appSettingsHandler.SetStringValues(key, value.Name);
        }

        public static TimeSpan GetTimeSpanValue(this IAppSettingsHandler appSettingsHandler, string key, TimeSpan defaultValue)
        {
            double timeSpanAsMilliSeconds;
            // Only a boxed double counts, so a key written with SetIntValues fails the cast and
            // yields defaultValue.
            if (appSettingsHandler.TryGetDoubleValue(key, out timeSpanAsMilliSeconds))
            {
                // Kept as total milliseconds, e.g. 90 seconds is stored as 90000 and read back as
                // 00:01:30.
                return TimeSpan.FromMilliseconds(timeSpanAsMilliSeconds);
            }
            else
            {
                return defaultValue;
            }
        }

        public static void SetTimeSpanValue(this IAppSettingsHandler appSettingsHandler, string key, TimeSpan value)
        {
            appSettingsHandler.SetDoubleValues(key, value.TotalMilliseconds);
        }
    }
}
