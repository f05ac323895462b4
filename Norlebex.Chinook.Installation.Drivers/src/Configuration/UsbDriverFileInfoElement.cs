/*
 * Maps one usbDriverFileInfo configuration element onto IUsbDriverFileInfo. The element carries a
 * vendor id, a product id, a relative .inf path and two version strings. All five attributes are
 * required, so the configuration system raises an error when an element lacks one. Both versions
 * are stored as text and parsed into Version objects each time they are read.
 */
using System;
using System.Configuration;

namespace Norlebex.Chinook.Installation.Drivers.Configuration
{
    public class UsbDriverFileInfoElement : ConfigurationElement, Usb.IUsbDriverFileInfo
    {
        private const string VendorIdAttribute = "vendorID";
        private const string ProductIdAttribute = "productID";
        private const string RelativePathToInfFileAttribute = "relativePathToInfFile";
        private const string ActualDriverVersionAttribute = "actualDriverVersion";
        private const string MinimumDriverVersionRequiredAttribute = "minimumDriverVersionRequired";

        [ConfigurationProperty(VendorIdAttribute, IsRequired = true)]
        public int VendorId
        {
            get { return (int)this[VendorIdAttribute]; }
        }

        [ConfigurationProperty(ProductIdAttribute, IsRequired = true)]
        public int ProductId
        {
            get { return (int)this[ProductIdAttribute]; }
        }

        [ConfigurationProperty(RelativePathToInfFileAttribute, IsRequired = true)]
        public string RelativePathToInfFile
        {
            get { return (string)this[RelativePathToInfFileAttribute]; }
        }

        public Version ActualDriverVersion
        {
            // A new Version is parsed on every access. '2.8.14' yields 2.8.14, and a malformed
            // string makes the Version constructor throw.
            get { return new Version(ActualDriverVersionString); }
        }

        [ConfigurationProperty(ActualDriverVersionAttribute, IsRequired = true)]
        public string ActualDriverVersionString
        {
            get { return (string)this[ActualDriverVersionAttribute]; }
        }

        public Version MinimumDriverVersionRequired
        {
            // Parsed the same way as ActualDriverVersion. A string like '2.8' leaves Build and
            // Revision undefined, which affects comparisons with longer versions.
            get { return new Version(MinimumDriverVersionRequiredString); }
        }

        [ConfigurationProperty(MinimumDriverVersionRequiredAttribute, IsRequired = true)]
        public string MinimumDriverVersionRequiredString
        {
            get { return (string)this[MinimumDriverVersionRequiredAttribute]; }
        }
    }
}
