namespace Norlebex.Core
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// converter between strongly-typed Enums and Strings
    /// </summary>
    /// <typeparam name="TEnum"></typeparam>
    public static class EnumConversion<TEnum> where TEnum : struct
    {
        /// <summary>
        /// Builds both lookup tables once per closed TEnum type. Enum.GetNames throws if TEnum is
        /// not an enum, so the "struct" constraint alone does not stop a type initialization
        /// failure.
        /// </summary>
        static EnumConversion()
        {
            _enumType = typeof(TEnum);
            _stringToEnum = new Dictionary<string, TEnum>();
            _enumToString = new Dictionary<TEnum, string>();

            _names = Enum.GetNames(_enumType);
            foreach (string name in _names) {
                TEnum val = (TEnum) Enum.Parse(_enumType, name);
                // Every declared name maps to its value, so aliases such as A = 1 and B = 1 both
                // parse to 1.
                _stringToEnum.Add(name, val);
                // For aliased values only the first name returned by GetNames is kept, so 1 always
                // prints as one fixed name.
                if (!_enumToString.ContainsKey(val)) {
                    _enumToString.Add(val, name);
                }
            }
        }

        /// <summary>
        /// Empty method which is required to force the static CCtor to be run
        /// </summary>
        public static void Init() {}

        public static IEnumerable<string> Names
        {
            get { return _names; }
        }

        public static IEnumerable<TEnum> Values
        {
            // Lists distinct values only; aliases appear once, so this may hold fewer entries than
            // Names.
            get { return _enumToString.Keys; }
        }

        public static bool ValueIsDeclared(TEnum value)
        {
            // Combined flag values that are not declared as members return false.
            return _enumToString.ContainsKey(value);
        }

        public static TEnum FirstValue
        {
            // Throws InvalidOperationException for an enum with no members.
            get { return Values.First(); }
        }

        public static string EnumToString(TEnum enumVal)
        {
            // Throws KeyNotFoundException for undeclared values, including flag combinations.
            return _enumToString[enumVal];
        }

        /// <summary>
        /// Tries to convert the provided Enum value into its string representation.
        /// </summary>
        public static bool TryEnumToString(TEnum enumVal, out string name)
        {
            return _enumToString.TryGetValue(enumVal, out name);
        }

        public static IEnumerable<string> EnumToString(IEnumerable<TEnum> vals)
        {
            Guard.ArgumentNotNull(vals, "vals");
            // Lazily evaluated, so an undeclared value only throws when the sequence is
            // enumerated.
            return vals.Select(EnumToString);
        }

        /// <summary>
        /// Ensures that the provided String is a know one, to avoid garbage
        /// in/garbage out. Returns the respective value of the Enum
        /// having the requested string value tied to it.
        /// </summary>
        public static TEnum StringToEnum(string enumString)
        {
            TEnum enumVal;
            // Matching is case-sensitive and exact; a null string throws ArgumentNullException
            // from the dictionary.
            if (!_stringToEnum.TryGetValue(enumString, out enumVal)) {
                throw new ArgumentException(Format.Invariant(
                    "The value {0} is not contained in enum {1}.",
                    enumString, _enumType));
            }
            return enumVal;
        }

        public static IEnumerable<TEnum> StringToEnum(IEnumerable<string> strValues)
        {
            Guard.ArgumentNotNull(strValues, "strValues");
            return strValues.Select(StringToEnum);
        }

        public static TEnum? StringToNullableEnum(string enumString)
        {
            // Null maps to null, but an unknown non-null string still throws.
            if (enumString == null) { return null; }
            return StringToEnum(enumString);
        }

        public static bool TryStringToEnum(string enumString, out TEnum enumVal)
        {
            // A null string throws ArgumentNullException rather than returning false.
            return _stringToEnum.TryGetValue(enumString, out enumVal);
        }

        private static readonly Type _enumType;
        private static readonly Dictionary<string, TEnum> _stringToEnum;
        private static readonly Dictionary<TEnum, string> _enumToString;
        private static readonly string[] _names;
    }

    public static class EnumConversion
    {
        public static string EnumToString<TEnum>(TEnum value) where TEnum : struct
        {
            return EnumConversion<TEnum>.EnumToString(value);
        }

        /// <summary>
        /// Tries to convert the provided Enum value into it's string representation.
        /// </summary>
        public static bool TryEnumToString<TEnum>(TEnum value, out string name) where TEnum : struct
        {
            return EnumConversion<TEnum>.TryEnumToString(value, out name);
        }

        public static IEnumerable<string> EnumToString<TEnum>(IEnumerable<TEnum> vals) where TEnum : struct
        {
            return EnumConversion<TEnum>.EnumToString(vals);
        }
    }
}
