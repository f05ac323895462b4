/*
 * Holds the session template configuration chosen for a test; it is settable and serializable to
 * XML.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Norlebex.PhonemeTest.Domain.Configuration;

namespace Norlebex.PhonemeTest.Domain.Execution.TestSelection
{
    public interface ITestSelection : IXmlSerializable, INotifyPropertyChanged, ICloneable
    {
        ISessionTemplateConfiguration Configuration { get; set; }
    }
}
