using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Norlebex.ModelFramework.Helpers
{
    /// <summary>
    /// Helper class for conversion of enums to and from fixed strings.
    /// <para>
    /// Strings are mapped to enum values by the literal names of the
    /// enum elements.
    /// </para>
    /// <para>
    /// For a mapping of enum to string, <em><b>only the literal names</b></em>
    /// are used; for an integer value that has multiple names, the first
    /// declared name is used.
    /// </para>
    /// </summary>
    /// <typeparam name="TEnum">Enum type to be used for conversion.</typeparam>
    public static class ModelFrameworkEnumConversion<TEnum> where TEnum : struct
    {
        /// <summary>
        /// Initializes maps for which names are attached
        /// to which enum value.
        /// </summary>
        static ModelFrameworkEnumConversion()
        {            
            // The static constructor runs once per closed TEnum, so each enum type gets its own
            // pair of maps.
            _enumType = typeof(TEnum);

            _stringToEnum = new Dictionary<string, TEnum>();
            _enumToString = new Dictionary<TEnum, string>();

            // Enum.GetNames returns names ordered by their underlying value, so "first" here means
            // the name that sorts first for a shared value.
            string[] constantNames = Enum.GetNames(_enumType);
            foreach (string name in constantNames)
            {
                // Enum.Parse is given a name taken from the enum itself, so this parse cannot
                // fail.
                TEnum curEnumValue = (TEnum) Enum.Parse(_enumType, name);

                // indicate that the string mapping to the current value shall be int he dictionary
                _stringToEnum.Add(name, curEnumValue);
                
                // we add only the first entry in the enum to the enum-to-string conversion so that the
                // first declared name is used for an integer value that has multiple names
                if (!_enumToString.ContainsKey(curEnumValue))
                {
                    // Aliases stay parseable through _stringToEnum but never come back out of
                    // EnumToString. For example, with A = 1 and B = 1, "B" parses to 1, and 1
                    // turns into "A".
                    _enumToString.Add(curEnumValue, name);
                }
            }
        }

        /// <summary>
        /// Triggers static initialization. 
        /// </summary>
        public static void Init()
        {
            // this merely triggers the static constructor
        }

        #region Public methods

        /// <summary>
        /// Returns the IEnumerable of strings.
        /// </summary>
        public static IEnumerable<string> Names
        {
            // The keys hold every name, aliases included, so Names can have more entries than
            // Values.
            get { return _stringToEnum.Keys; }
        }

        /// <summary>
        /// Returns the IEnumerable of enums.
        /// </summary>
        public static IEnumerable<TEnum> Values
        {
            // The keys hold one entry per distinct value, with no duplicates for aliases.
            get { return _enumToString.Keys; }
        }

        /// <summary>
        /// Indicates wheter the given enum value is declared.
        /// </summary>
        /// <param name="value">Value to check.</param>
        /// <returns>Indicates whether the given value is declared in the TEnum. </returns>
        public static bool ValueIsDeclared(TEnum value)
        {
            // Undeclared values, such as casts from int or flag combinations, give false.
            return _enumToString.ContainsKey(value);
        }

        /// <summary>
        /// Returns the first enum value described in the TEnum.
        /// </summary>
        public static TEnum FirstValue
        {
            get
            {
                // This throws InvalidOperationException for an enum with no members. The order is
                // that of the dictionary's insertion, which is not a guarantee of the Dictionary
                // contract.
                return Values.First();
            }
        }

        /// <summary>
        /// Retrieves the string representation to the given enum value.
        /// </summary>
        /// <param name="enumVal">Value to convert into a string.</param>
        /// <returns>String for the value.</returns>
        /// <exception cref="KeyNotFoundException">Element to convert into a string is not defined in the enum.</exception>
        public static string EnumToString(TEnum enumVal)
        {
            // The indexer throws KeyNotFoundException for an undeclared value, not
            // ArgumentException.
            return _enumToString[enumVal];
        }
        
        /// <summary>
        /// Try to converts the given enum value to string; Non-declared values are treated as failing.
        /// </summary>
        /// <param name="enumVal">Value to convert into a string.</param>
        /// <param name="name">Resulting string name for <paramref name="enumVal"/>.</param>
        /// <returns><b>True</b> if <paramref name="enumVal"/> was declared in its enum
        /// and <paramref name="name"/> was filled with a valid value; <b>false</b> otherwise.</returns>
        public static bool TryEnumToString(TEnum enumVal, out string name)
        {
            return _enumToString.TryGetValue(enumVal, out name);
        }

        /// <summary>
        /// Converts the given enum values to their respective string representation.
        /// </summary>
        /// <param name="vals">Values to convert into a strings.</param>
        /// <returns>Strings for the values; element order corresponds to that of <paramref name="vals"/>.</returns>
        /// <exception cref="KeyNotFoundException">One of the elements to convert
        /// into a string is not defined in the enum.</exception>
        public static IEnumerable<string> EnumToString(IEnumerable<TEnum> vals)
        {
            vals.ArgumentNotNull("vals");

            // The sequence is lazy: an undeclared value throws only when that element is
            // enumerated, while a null argument throws at once.
            return vals.Select(i => EnumToString(i));
        }
                                                       
        /// <summary>
        /// Converts the given string to the respective enum literal.
        /// </summary>
        /// <param name="enumString">String specifying the enum value.</param>
        /// <returns>Enum literal for the string.</returns>
        /// <exception cref="ArgumentException">Given enum string not defined in enum.</exception>
        public static TEnum StringToEnum(string enumString)
        {
            TEnum enumVal;
            // Matching is exact and case-sensitive. A null string throws ArgumentNullException
            // from the dictionary, not the ArgumentException below.
            if (!_stringToEnum.TryGetValue(enumString, out enumVal))
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                                  "The value {0} is not contained in enum {1}.",
                                  enumString, _enumType));
            }
            return enumVal;
        }
        
        /// <summary>
        /// Converts the given IEnumerable of string to their respective enums.
        /// </summary>
        /// <param name="strValues">Strings to convert to enums.</param>
        /// <returns>The enum literals for the strings; order is the same as in <paramref name="strValues"/>.</returns>
        /// <exception cref="ArgumentException">Given enum string not defined in enum.</exception>
        public static IEnumerable<TEnum> StringToEnum(IEnumerable<string> strValues)
        {
            strValues.ArgumentNotNull("strValues");
            // The sequence is lazy: an unknown string throws only when it is reached during
            // enumeration.
            return strValues.Select(val => StringToEnum(val));
        }

        /// <summary>
        /// Converts the given string to the respective enum literal.
        /// </summary>
        /// <param name="enumString">String specifying the enum value.</param>
        /// <returns>Enum literal for the string.</returns>
        /// <exception cref="ArgumentException">Given enum string not defined in enum.</exception>
        public static TEnum? StringToNullableEnum(string enumString)
        {
            // Only null maps to null; an empty or unknown string still throws ArgumentException.
            if (enumString == null)
            {
                return null;
            }
            else
            {
                return ModelFrameworkEnumConversion<TEnum>.StringToEnum(enumString);
            }
        }

        /// <summary>
        /// Tries to convert the given string to the a respective enum literal.
        /// </summary>
        /// <param name="enumString">String specifying the enum value.</param>
        /// <param name="enumVal">Variable to place resulting enum value in (undefined if the method returns <b>false</b>).</param>
        /// <returns><b>True</b> if given enum string was defined in enum and was
        /// converted to <paramref name="enumVal"/>; <b>false</b> otherwise.</returns>
        public static bool TryStringToEnum(string enumString, out TEnum enumVal)
        {
            // A null string throws ArgumentNullException here instead of returning false.
            return _stringToEnum.TryGetValue(enumString, out enumVal);
        }

        #endregion

        #region Private static fields

        /// <summary>The String to Enum types mapping.</summary>
        private static readonly Dictionary<string, TEnum> _stringToEnum;

        /// <summary>The Enum to String mapping.</summary>
        private static readonly Dictionary<TEnum, string> _enumToString;

        /// <summary>Type representation for TEnum.</summary>
        private static readonly Type _enumType;

        #endregion
    }
}
