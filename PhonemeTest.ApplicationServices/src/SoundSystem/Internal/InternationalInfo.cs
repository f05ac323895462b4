using System;
using System.Globalization;

namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem
{
    /// <summary>
    /// The culture that values written to the log are formatted in.
    /// </summary>
    internal static class InternationalInfo
    {
        public static readonly IFormatProvider Format = CultureInfo.InvariantCulture;
    }
}
