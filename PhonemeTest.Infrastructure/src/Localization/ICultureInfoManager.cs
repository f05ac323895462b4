/*
 * Lists supported cultures, gets the current language, sets it and reports success as a bool, and
 * names a fallback culture.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Norlebex.PhonemeTest.Infrastructure.Localization
{
    public interface ICultureInfoManager
    {
        IEnumerable<CultureInfo> SupportedLanguages { get; }

        CultureInfo GetLanguage();

        bool SetLanguage(CultureInfo language);

        CultureInfo FallbackLanguage { get; }
    }
}
