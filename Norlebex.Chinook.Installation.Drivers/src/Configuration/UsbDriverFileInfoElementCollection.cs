/*
 * Holds the usbDriverFileInfo elements, keyed by product id. It adds typed index access and an
 * IEnumerable<UsbDriverFileInfoElement> view built on the base class's non-generic enumerator.
 */
using System.Collections.Generic;
using System.Configuration;
using Norlebex.Chinook.Installation.Drivers.Common;

namespace Norlebex.Chinook.Installation.Drivers.Configuration
{
    public class UsbDriverFileInfoElementCollection : ConfigurationElementCollection, IEnumerable<UsbDriverFileInfoElement>
    {
        public UsbDriverFileInfoElement this[int index]
        {
            get
            {
                return this.BaseGet(index) as
                    UsbDriverFileInfoElement;
            }
            set
            {
                // An element already at the index is removed first, so the new value takes its
                // place instead of shifting it.
                if (this.BaseGet(index) != null)
                {
                    this.BaseRemoveAt(index);
                }

                this.BaseAdd(index, value);
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new UsbDriverFileInfoElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // The key is ProductId alone, so two entries with the same product id count as the
            // same element even when their vendor ids differ.
            return ((UsbDriverFileInfoElement)element).ProductId;
        }

        IEnumerator<UsbDriverFileInfoElement> IEnumerable<UsbDriverFileInfoElement>.GetEnumerator()
        {
            // Items are cast one by one in GenericEnumerator as they are read.
            var enumerator = GetEnumerator();
            return new GenericEnumerator<UsbDriverFileInfoElement>(enumerator);
        }
    }
}
