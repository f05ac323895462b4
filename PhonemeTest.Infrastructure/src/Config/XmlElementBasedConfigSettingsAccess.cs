/*
 * Serves settings from the attributes of a single XML element found anywhere in a file. For
 * example, an element named Settings with an attribute ApplicationName set to X yields X for the
 * key ApplicationName.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Norlebex.Core;
using Norlebex.ModelFramework.Helpers;

namespace Norlebex.PhonemeTest.Infrastructure.Config
{
    public sealed class XmlElementBasedConfigSettingsAccess : IConfigSettingsAccess
    {
        private readonly XElement _settingsElement;
        private XmlElementBasedConfigSettingsAccess(XElement settingsElement)
        {
            _settingsElement = settingsElement;
        }

        public static XmlElementBasedConfigSettingsAccess LoadFromFile(string fileName, string settingsElementName)
        {
            var xDocument = XDocument.Load(fileName);
            // SingleOrDefault gives null when no element has this name, which is handled below. It
            // throws InvalidOperationException when more than one element has it.
            var settingsElement = xDocument.Descendants(settingsElementName).Select(item => item).SingleOrDefault();

            if (settingsElement == null)
            {
                throw new ArgumentException(Format.Invariant("File '{0}' does not contain a '{1}' section", fileName, settingsElementName));
            }

            return new XmlElementBasedConfigSettingsAccess(settingsElement);
        }

        public bool TryGetSetting(string settingKey, out string settingValue)
        {
            // Null or empty keys are rejected before the lookup. Only attributes of the found
            // element count; child elements are never searched.
            ModelFrameworkGuard.ArgumentNotNullOrEmptyString(settingKey, "settingKey");

            var xAttribute = _settingsElement.Attribute(settingKey);

            if (xAttribute != null)
            {
                settingValue = xAttribute.Value;
                return true;

            }
            settingValue = null;
            return false;
        }
    }
}
