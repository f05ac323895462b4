/*
 * Stores translation lookups for one culture, where a key has three possible outcomes: known with
 * a translation, known as not translated, or absent. WinTransTranslationProvider fills one cache
 * per culture while parsing translation files and afterwards only reads it. NotTranslated makes
 * the provider fall back to its wrapped provider, and Unknown makes it show the key in brackets.
 */
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.Infrastructure.Localization.Internal
{
    internal sealed class TranslationCache
    {
        /// <summary>
        /// Keys compare with the default case-sensitive string comparer, so "Ok" and "ok" are
        /// different entries.
        /// </summary>
        private readonly Dictionary<string, TranslationEntry> _cache = new Dictionary<string, TranslationEntry>();

        public enum TranslationType
        {
            NotTranslated,
            Translated,
            Unknown
        }

        /// <summary>
        /// Both NotTranslated and Unknown set value to null; only the returned type tells them
        /// apart.
        /// </summary>
        public TranslationType TryGetTranslatedValue(string key, out string value)
        {
            TranslationEntry translationEntry;
            if (_cache.TryGetValue(key, out translationEntry))
            {
                if (translationEntry.TranslationAvailable)
                {
                    value = translationEntry.TranslatedValue;
                    return TranslationType.Translated;
                }

                value = null;
                return TranslationType.NotTranslated;
            }

            value = null;
            return TranslationType.Unknown;
        }

        /// <summary>
        /// Uses Dictionary.Add, so adding the same key a second time, through either add method,
        /// throws ArgumentException.
        /// </summary>
        public void AddAsNotTranslated(string key)
        {
            _cache.Add(key, new TranslationEntry(false, null));
        }

        public void AddTranslated(string key, string translation)
        {
            _cache.Add(key, new TranslationEntry(true, translation));
        }

        private class TranslationEntry
        {
            public TranslationEntry(bool translationAvailable, string translatedValue)
            {
                TranslationAvailable = translationAvailable;
                TranslatedValue = translatedValue;
            }

            public bool TranslationAvailable { get; private set; }
            public string TranslatedValue { get; private set; }
        }
    }
}
