/*
 * XML shape of the settings file: a settings root holding setting elements, each with a key
 * attribute and zero or more value elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Norlebex.Core.Settings.Internal
{
    [XmlRoot(ElementName = "settings")]
    public class AppSettings
    {
        [XmlElement(ElementName = "setting")]
        public List<AppSetting> AllSettings { get; set; }
    }

    public class AppSetting
    {
        [XmlAttribute(AttributeName = "key")]
        public string Key { get; set; }

        [XmlElement(ElementName = "value")]
        public object[] Values { get; set; }
    }
}
