using System.Text.RegularExpressions;

namespace Norlebex.Core.Presentation.Validation
{
    /// <summary>
    /// Attribute indicating that a property is required and cannot be the empty string
    /// </summary>
    public class RequiredAttribute : ValidatorBase
    {              
        /// <summary>
        /// Validates only string values. A non-string value makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public override string Validate(string name, object value)
        {
            var strValue = (string) value;
            if (string.IsNullOrEmpty(strValue))
            {
                // The result is a semicolon-separated error code followed by the property name,
                // for example "Required;Email".
                return "Required;" + name;
            }
            return null;
        }
    }

    /// <summary>
    /// Attribute indicating the regular expression a property must conform to
    /// </summary>
    public class MatchRegexAttribute : ValidatorBase
    {
        public string Pattern { get; set; }

        public override string Validate(string name, object value)
        {
            // Values that are not strings, and an unset or empty Pattern, always pass.
            var strValue = value as string;
            if (strValue == null || (string.IsNullOrEmpty(Pattern)))
            {
                return null;
            }

            // The Regex is built anew on every call, so a later change to Pattern takes effect
            // immediately. An invalid pattern throws ArgumentException here.
            var regex = new Regex(Pattern);

            // IsMatch is unanchored, so the pattern must include ^ and $ to constrain the whole
            // value.
            if (!regex.IsMatch(strValue))
            {
                return Format.Invariant("InvalidCharacters;{0}", name);
            }
            return null;
        }
    }

    /// <summary>
    /// Attribute indicating a minimum and maximum length that a property must conform to. Setting minimum or maximum
    /// to int.MinValue and int.MaxValue, respectively, can be used to ignore the value.
    /// </summary>
    public class RequiredLengthAttribute : ValidatorBase
    {
        public RequiredLengthAttribute()
        {
            // The int.MinValue and int.MaxValue sentinels mean that no bound is set.
            Minimum = int.MinValue;
            Maximum = int.MaxValue;
        }

        /// <summary>
        /// Equal bounds demand an exact length and produce the ExactLength code on failure.
        /// </summary>
        public RequiredLengthAttribute(int length)
        {
            Minimum = length;
            Maximum = length;
        }

        public int Minimum { get; set; }
        public int Maximum { get; set; }

        public override string Validate(string name, object value)
        {
            if (value == null)
            {
                return null;
            }

            if ((Minimum == int.MinValue) && (Maximum == int.MaxValue))
            {
                return null;
            }

            // Any non-null value is measured through ToString, so numbers are checked by their
            // text length. For example, 12345 has length 5.
            int length = value.ToString().Length;

            // Only a lower bound is set. For example, with Minimum 3, "ab" gives
            // "MinLength;Name;3".
            if ((Minimum != int.MinValue) && (Maximum == int.MaxValue))
            {
                if (length < Minimum)
                {
                    return Format.Invariant("MinLength;{0};{1}", name, Minimum);
                }
                return null;
            }

            // Only an upper bound is set.
            if ((Maximum != int.MaxValue) && (Minimum == int.MinValue))
            {
                if (length > Maximum)
                {
                    return Format.Invariant("MaxLength;{0};{1}", name, Maximum);
                }
                return null;
            }

            // Minimum and maximum values specified
            if ((length >= Minimum) && (length <= Maximum))
            {
                return null;
            }

            if (Minimum == Maximum)
            {
                return Format.Invariant("ExactLength;{0};{1}", name, Minimum);
            }

            // For example, with Minimum 2 and Maximum 5, "abcdef" gives "RequiredLength;Name;2;5".
            return Format.Invariant("RequiredLength;{0};{1};{2}", name, Minimum, Maximum);
        }
    }
}
