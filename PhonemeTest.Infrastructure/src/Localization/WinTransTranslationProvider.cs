/*
 * Translation provider that reads translation files from a directory, caches them per culture and
 * falls back to a wrapped provider. On the first lookup for a culture it looks for files for the
 * exact culture, then the parent, then the grandparent. It opens each file with retries and
 * records every trans-unit's resname as translated or not translated. Later lookups return the
 * cached text, defer to the wrapped provider for units marked not translated or for cultures
 * without files, and show an unknown key in square brackets. ClearCache drops all cultures so
 * their files are re-read on the next lookup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Localization;
using Norlebex.PhonemeTest.Infrastructure.Localization.Internal;

namespace Norlebex.PhonemeTest.Infrastructure.Localization
{
    public sealed class WinTransTranslationProvider : ITranslationProviderControl
    {
        private readonly ILogService _logService;

        /// <summary>
        /// One cache per culture, filled lazily by EnsureCacheIsLoaded and emptied by ClearCache.
        /// </summary>
        private readonly Dictionary<CultureInfo, TranslationCache> _translationCaches =
            new Dictionary<CultureInfo, TranslationCache>();

        /// <summary>
        /// Counts retries after the first failed open, so up to this value plus one attempts are
        /// made.
        /// </summary>
        private readonly int _maxNumberOfFileOpenRetrials;
        private readonly ITranslationProviderControl _originalTranslationProvider;
        private readonly DirectoryInfo _translationFilesDirectory;
        private readonly TimeSpan _fileOpenRetryTimeout;

        public WinTransTranslationProvider(ILogService logService, ITranslationProviderControl translationProvider,
                                           DirectoryInfo translationFilesDirectory, int maxNumberOfFileOpenRetrials, 
                                           TimeSpan fileopenRetryTimeout)
        {
            _logService = Guard.ArgumentNotNull(logService, "logService");
            _originalTranslationProvider = Guard.ArgumentNotNull(translationProvider, "translationProvider");
            _translationFilesDirectory =
                Guard.ArgumentNotNull(translationFilesDirectory, "translationFilesDirectory");
            _maxNumberOfFileOpenRetrials = maxNumberOfFileOpenRetrials;
            _fileOpenRetryTimeout = fileopenRetryTimeout;
        }

        #region Implementation of ITranslationProvider

        public string TranslateByCulture(string translationKey, CultureInfo cultureInfo)
        {
            // Dictionary lookups reject null keys, so a null key becomes empty here.
            translationKey = translationKey ?? string.Empty;

            TranslationCache translationCache;
            if (!EnsureCacheIsLoaded(cultureInfo, out translationCache))
            {
                // No files were found for this culture or its parents, so the wrapped provider
                // answers.
                return _originalTranslationProvider.TranslateByCulture(translationKey, cultureInfo);
            }

            string translatedValue;
            TranslationCache.TranslationType translationType = translationCache.TryGetTranslatedValue(
                translationKey, out translatedValue);

            switch (translationType)
            {
                case TranslationCache.TranslationType.Translated:
                    return translatedValue;

                case TranslationCache.TranslationType.NotTranslated:
                    return _originalTranslationProvider.TranslateByCulture(translationKey, cultureInfo);

                default:
                    // The key is absent from every loaded file: for example "Ok" comes back as
                    // "[Ok]", which makes missing entries visible on screen.
                    return Format.Invariant("[{0}]", translationKey);
            }
        }

        /// <summary>
        /// Always returns true, since TranslateByCulture produces a string in every case, either by
        /// falling back or by bracketing the key.
        /// </summary>
        public bool TryToTranslateByCulture(out string translation, string translationKey,
                                            CultureInfo cultureInfo)
        {
            translation = TranslateByCulture(translationKey, cultureInfo);
            return true;
        }

        public void ClearCache()
        {
            _translationCaches.Clear();
        }

        #endregion

        /// <summary>
        /// Returns true from the cache, or after loading every file for the culture. It returns
        /// false only when no files are found. Exceptions from opening or parsing a file reach the
        /// caller.
        /// </summary>
        private bool EnsureCacheIsLoaded(CultureInfo cultureInfo, out TranslationCache translationCache)
        {
            if (_translationCaches.TryGetValue(cultureInfo, out translationCache))
            {
                return true;
            }

            FileInfo[] translationFiles;
            if (!TryGetLanguageFiles(cultureInfo, out translationFiles))
            {
                return false;
            }

            translationCache = new TranslationCache();

            foreach (FileInfo translationFile in translationFiles)
            {
                using (FileStream fileStream = TryOpenFile(translationFile.FullName))
                {
                    var doc = new XmlDocument();
                    // With no resolver, external DTDs or entities referenced by the file are not
                    // fetched.
                    doc.XmlResolver = null;
                    doc.Load(fileStream);

                    // The tag search finds trans-units at any depth, whatever group elements wrap
                    // them.
                    XmlNodeList nodeList = doc.GetElementsByTagName(WinTransProperties.Element.TransUnit);
                    foreach (XmlNode node in nodeList)
                    {
                        // Each trans-unit is expected to carry a resname attribute. A resname
                        // repeated across the culture's files makes the cache's Add throw, which
                        // ends the load.
                        string key = node.Attributes[WinTransProperties.Attribute.ResName].InnerText;

                        XmlAttribute translateAttr = node.Attributes[WinTransProperties.Attribute.Translate];
                        // translate="no", in any case, marks the unit as not translated, so the
                        // wrapped provider supplies its text even when a target exists.
                        if (translateAttr != null && string.Equals(translateAttr.InnerText, "no",
                                                                   StringComparison.InvariantCultureIgnoreCase))
                        {
                            translationCache.AddAsNotTranslated(key);
                            continue;
                        }


                        // Any target element counts, whatever its state attribute says, unlike
                        // WinTransProperties.GetTranslatedText.
                        XmlNode targetNode = WinTransProperties.GetNodeByName(node,
                                                                              WinTransProperties.Element.Target);
                        if (targetNode != null)
                        {
                            string translation = targetNode.InnerText;
                            translationCache.AddTranslated(key, translation);
                        }
                        else
                        {
                            translationCache.AddAsNotTranslated(key);
                        }
                    }
                }
            }
            // The cache is added only after all files are parsed, so a failed load is tried
            // again on the next lookup.
            _translationCaches.Add(cultureInfo, translationCache);
            return true;
        }

        /// <summary>
        /// Tries the culture name, then the parent, then the grandparent. For "de-CH" it tries
        /// "*de-CH.rwtxlf", then "*de.rwtxlf", then the invariant culture's empty name, which the
        /// static overload rejects, so the result is false.
        /// </summary>
        private bool TryGetLanguageFiles(CultureInfo cultureInfo, out FileInfo[] translationFiles)
        {
            string language = cultureInfo.Name;
            if (language.Equals(CultureInfoManager.FallbackCultureInfo.Name, StringComparison.OrdinalIgnoreCase))
            {
                // Only the exact-name step uses "af" for the fallback culture; the parent steps
                // still use that culture's own parents.
                language = "af";
            }
            if (!TryGetLanguageFiles(_translationFilesDirectory, language, out translationFiles))
            {
                string shortLanguage = cultureInfo.Parent.Name;
                if (!TryGetLanguageFiles(_translationFilesDirectory, shortLanguage, out translationFiles))
                {
                    shortLanguage = cultureInfo.Parent.Parent.Name;
                    if (!TryGetLanguageFiles(_translationFilesDirectory, shortLanguage, out translationFiles))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private static bool TryGetLanguageFiles(DirectoryInfo winTransDirInfo, string language,
                                                out FileInfo[] translationFiles)
        {
            // The invariant culture has an empty name. Rejecting it here keeps the pattern from
            // becoming "*.rwtxlf", which would match files of every language.
            if (string.IsNullOrEmpty(language))
            {
                translationFiles = null;
                return false;
            }

            string filePattern = WinTransProperties.GetFilePattern(language);
            translationFiles = winTransDirInfo.GetFiles(filePattern, SearchOption.TopDirectoryOnly);
            if (translationFiles.Length > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens read-only with FileShare.None, so the open fails with IOException while another
        /// handle has the file open. FileNotFoundException is also an IOException and is retried
        /// too. With a maximum of 2, attempts 1 and 2 fail and sleep, and attempt 3 fails and
        /// rethrows. Each wait blocks the calling thread.
        /// </summary>
        private FileStream TryOpenFile(string fullPath)
        {
            int retryCount = 0;
            FileStream fileStream;
            while (true)
            {
                retryCount += 1;

                try
                {
                    fileStream = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.None);
                    break;
                }
                catch (IOException)
                {
                    _logService.WarnFormat("Opening file {0} failed", fullPath);

                    if (retryCount > _maxNumberOfFileOpenRetrials)
                    {
                        _logService.ErrorFormat("Max retry count {0} reached", _maxNumberOfFileOpenRetrials);
                        throw;
                    }

                    _logService.DebugFormat("Wait for {0}ms for another retry",
                                            _fileOpenRetryTimeout.TotalMilliseconds);
                    Thread.Sleep(_fileOpenRetryTimeout);
                }
            }

            return fileStream;
        }
    }
}
