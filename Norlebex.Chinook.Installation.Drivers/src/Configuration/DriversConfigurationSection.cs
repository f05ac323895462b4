/*
 * Exposes the usbDriverFileInfos element of a configuration section in two forms. One is the raw
 * element collection. The other, through IUsbDriversConfiguration, is an array of
 * IUsbDriverFileInfo entries.
 */
using System.Collections.Generic;
using System.Configuration;
using Norlebex.Chinook.Installation.Drivers.Usb;

namespace Norlebex.Chinook.Installation.Drivers.Configuration
{
    public class DriversConfigurationSection : ConfigurationSection, IUsbDriversConfiguration
    {
        private const string UsbDriverFileInfoListAttribute = "usbDriverFileInfos";
        private const string UsbDriverFileInfoAttribute = "usbDriverFileInfo";

        public IUsbDriverFileInfo[] SupportedUsbDriverFiles
        {
            get
            {
                // Copies the collection into a new array on every read, in collection order.
                // Callers get a snapshot, and an empty list yields an empty array.
                var supportedFiles = new List<IUsbDriverFileInfo>();
                var collection = UsbDriverFileInfoList;
                for (int i = 0; i < collection.Count; i++)
                {
                    supportedFiles.Add(collection[i]);
                }

                return supportedFiles.ToArray();
            }
        }

        [ConfigurationProperty(UsbDriverFileInfoListAttribute)]
        [ConfigurationCollection(typeof(UsbDriverFileInfoElementCollection), AddItemName = UsbDriverFileInfoAttribute)]
        public UsbDriverFileInfoElementCollection UsbDriverFileInfoList
        {
            // The configuration system fills this collection. Its entries are keyed by product id.
            get { return ((UsbDriverFileInfoElementCollection)(base[UsbDriverFileInfoListAttribute])); }
        }
    }
}
