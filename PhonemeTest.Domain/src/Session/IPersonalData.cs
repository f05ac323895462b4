/*
 * A patient's personal and contact details, XML-serializable and cloneable, with a read-only Age
 * beside a settable DateOfBirth and a GUID kept as a string.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norlebex.PhonemeTest.Domain.Session
{
    public interface IPersonalData : ICloneable, IXmlSerializable, INotifyPropertyChanged
    {
        DateTime CreationDate { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        string PatientNumber { get; set; }
        Gender Gender { get; set; }
        DateTime DateOfBirth { get; set; }
        /// <summary>
        /// Age has no setter, so it cannot be assigned independently of DateOfBirth through this
        /// interface.
        /// </summary>
        int Age { get; }
        string Address1 { get; set; }
        string Address2 { get; set; }
        string PostalCode { get; set; }
        string City { get; set; }
        string HomePhone { get; set; }
        string WorkPhone { get; set; }
        string Email { get; set; }
        string GuidString { get; set; }
    }
}
