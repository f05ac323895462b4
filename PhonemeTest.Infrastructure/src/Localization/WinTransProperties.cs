/*
 * Provides helpers and names for reading translation files built from XLIFF-style elements: a
 * file-name pattern per language, element and attribute names, and lookups of the source and
 * target text under a trans-unit node. GetTranslatedText returns the target text only when that
 * target's state attribute is "translated". Otherwise it falls back to the source text.
 */
using System;
using System.Xml;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Infrastructure.Localization
{
    public static class WinTransProperties
    {
        public const string TranslationStateTranslated = "translated";
        /// <summary>
        /// {0} is the language, so "de" gives "*de.rwtxlf" and an empty value gives "*.rwtxlf".
        /// </summary>
        private const string FilePattern = "*{0}.rwtxlf";

        public static string GetTranslatedText(XmlNode translationNode)
        {
            XmlNode contentNode = GetNodeByName(translationNode, WinTransProperties.Element.Target);
            if (HasTranslatedText(contentNode))
            {
                return contentNode.InnerText;
            }
            return GetSourceText(translationNode);
        }

        public static string GetSourceText(XmlNode translationNode)
        {
            XmlNode contentNode = GetNodeByName(translationNode, WinTransProperties.Element.Source);
            // Expects a source element to exist, because GetNodeByName returns null when none
            // matches.
            return contentNode.InnerText;
        }

        /// <summary>
        /// Scans children in order and compares Name ignoring case. It recurses only into the last
        /// child, the one whose NextSibling is null, so elements nested under earlier children are
        /// not searched. It returns null when nothing matches, including for a node with no
        /// children.
        /// </summary>
        public static XmlNode GetNodeByName(XmlNode node, string name)
        {
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    return childNode;
                }
                if (childNode.NextSibling == null)
                {
                    return GetNodeByName(childNode, name);
                }
            }
            return null;
        }

        public static XmlNodeList GetNodesByName(XmlElement element, string name)
        {
            return element.GetElementsByTagName(name);
        }

        public static string GetFilePattern(string extension)
        {
            // Null and empty both become empty, giving the language-independent pattern.
            if (string.IsNullOrEmpty(extension))
            {
                extension = string.Empty;
            }
            return Format.Invariant(FilePattern, extension);
        }

        private static bool HasTranslatedText(XmlNode contentNode)
        {
            if (contentNode == null)
            {
                return false;
            }
            // A missing state attribute, or any value other than "translated" compared ignoring
            // case, counts as untranslated.
            XmlAttribute attr = contentNode.Attributes["state"];
            if (attr == null)
            {
                return false;
            }
            if (!attr.InnerText.Equals(TranslationStateTranslated, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return true;
        }

        public class Element
        {
            public const string File = "file";
            public const string Group = "group";
            public const string TransUnit = "trans-unit";
            public const string Target = "target";
            public const string Source = "source";

            /// <summary>
            /// The private constructor keeps Element a holder of constants that cannot be
            /// instantiated; Attribute does the same.
            /// </summary>
            private Element()
            {
            }
        }

        public class Attribute
        {
            public const string SourceLanguage = "source-language";
            public const string Id = "id";
            public const string ResName = "resname";
            public const string State = "state";
            public const string Translate = "translate";

            private Attribute()
            {
            }
        }
    }
}
