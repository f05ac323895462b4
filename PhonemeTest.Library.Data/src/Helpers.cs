/*
 * Extension methods that read a named column from a data record and fall back to a default
 * (MinValue, 0, empty string, default enum or null) when the column is missing or NULL, plus a
 * MemoryStream to byte array helper. CheckField does the lookup and NULL test for every column
 * reader.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Norlebex.PhonemeTest.Library.Data
{
    public static class Helpers
    {
        private const string MinSqlDateValue = "1/1/1753";

        public static DateTime AsDateTime(this IDataRecord record, string columnName)
        {
            DateTime returnValue = DateTime.MinValue;
            int ordinal;
            if (CheckField(record, columnName, out ordinal))
            {
                DateTime internalValue = record.GetDateTime(ordinal);
                // Dates on or before 1 January 1753, the lowest SQL Server datetime, come back as
                // DateTime.MinValue.
                if (internalValue > DateTime.Parse(MinSqlDateValue, CultureInfo.InvariantCulture))
                {
                    returnValue = internalValue;
                }
            }
            return returnValue;
        }

        public static int AsInt32(this IDataRecord record, string columnName)
        {
            int returnValue = 0;
            int ordinal;
            if (CheckField(record, columnName, out ordinal)) returnValue = record.GetInt32(ordinal);
            return returnValue;
        }

        public static string AsString(this IDataRecord record, string columnName)
        {
            string returnValue = String.Empty;
            int ordinal;
            // Surrounding whitespace is trimmed, so padded fixed-width values come back without
            // it.
            if (CheckField(record, columnName, out ordinal)) returnValue = record.GetString(ordinal).Trim();
            return returnValue;
        }

        public static T AsEnumValueFromInt<T>(this IDataRecord record, string columnName) where T : struct
        {
            T returnValue = default(T);
            int ordinal;
            if (CheckField(record, columnName, out ordinal))
            {
                object value = record.GetInt32(ordinal);
                try
                {
                    // The int is parsed through its string form, so a number not named in the enum
                    // still gives that value; parse errors are swallowed, leaving default(T).
                    returnValue = (T)Enum.Parse(typeof(T), value.ToString());
                }
                catch
                { }
            }
            return returnValue;
        }

        public static byte[] AsByteArray(this IDataRecord record, string columnName)
        {
            byte[] returnValue = null;
            int ordinal;
            if (CheckField(record, columnName, out ordinal))
            {
                // A null buffer asks only for the field length; an empty field or a short second
                // read returns null.
                long size = record.GetBytes(ordinal, 0, null, 0, 0);
                if (size > 0)
                {
                    byte[] buffer = new byte[size];
                    long resultSize = record.GetBytes(ordinal, 0, buffer, 0, (int)size);
                    if (resultSize == size)
                    {
                        returnValue = buffer;
                    }
                }
            }
            return returnValue;
        }

        public static byte[] AsByteArray(this MemoryStream stream)
        {
            // ToArray copies the whole stream whatever its Position; resetting Position also
            // leaves the stream ready to be read again from the start.
            if (stream == null) return new byte[] { };
            stream.Position = 0;
            return stream.ToArray();
        }

        private static bool CheckField(IDataRecord record, string columnName, out int index)
        {
            try
            {
                // GetOrdinal throws for an unknown column; the catch turns that into false with
                // index -1.
                index = record.GetOrdinal(columnName);
                return !record.IsDBNull(index);
            }
            catch
            {
                index = -1;
                return false;
            }
        }
    }
}
