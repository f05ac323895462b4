using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;

namespace Norlebex.PhonemeTest.Domain.Session
{
    partial class PersonalData : ICloneable, INotifyPropertyChanged
    {
        #region Methods

        public event PropertyChangedEventHandler PropertyChanged;

        private void ChangeAndNotify<TField>(ref TField field, TField fieldValue, string propertyName)
        {
            PropertyChangedEventHandlerExtensions.ChangeAndNotify(this.PropertyChanged, ref field, fieldValue, this, propertyName);
        }

        public object Clone()
        {
            var personalData = new PersonalData
            {
                CreationDate = this.CreationDate,
                FirstName = this.FirstName,
                LastName = this.LastName,
                Gender = this.Gender,
                DateOfBirth = this.DateOfBirth,
                Address1 = this.Address1,
                Address2 = this.Address2,
                City = this.City,
                PostalCode = this.PostalCode,
                HomePhone = this.HomePhone,
                WorkPhone = this.WorkPhone,
                Email = this.Email
            };
            return personalData;
        }

        #endregion Methods
    }

    partial class PersonalData : IModelNode
    {
        // NOTE: The model node needs an [ModelNode] attribute.

        #region IModelNode implementation

        [System.CodeDom.Compiler.GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
        {
            yield return new NamedProperty(PersonalData.__creationDatePropertyName, 0, PropertyType.DateTime, this._creationDate);
            yield return new NamedProperty(PersonalData.__dateOfBirthPropertyName, 1, PropertyType.DateTime, this._dateOfBirth);
            yield return new NamedProperty(PersonalData.__firstNamePropertyName, 2, PropertyType.String, this._firstName);
            yield return new NamedProperty(PersonalData.__lastNamePropertyName, 3, PropertyType.String, this._lastName);
            yield return new NamedProperty(PersonalData.__patientNumberPropertyName, 4, PropertyType.String, this._patientNumber);
            yield return new NamedProperty(PersonalData.__genderPropertyName, 5, PropertyType.Enum, this._gender);
            yield return new NamedProperty(PersonalData.__address1PropertyName, 6, PropertyType.String, this._address1);
            yield return new NamedProperty(PersonalData.__address2PropertyName, 7, PropertyType.String, this._address2);
            yield return new NamedProperty(PersonalData.__postalCodePropertyName, 8, PropertyType.String, this._postalCode);
            yield return new NamedProperty(PersonalData.__cityPropertyName, 9, PropertyType.String, this._city);
            yield return new NamedProperty(PersonalData.__homePhonePropertyName, 10, PropertyType.String, this._homePhone);
            yield return new NamedProperty(PersonalData.__workPhonePropertyName, 11, PropertyType.String, this._workPhone);
            yield return new NamedProperty(PersonalData.__emailPropertyName, 12, PropertyType.String, this._email);
            yield return new NamedProperty(PersonalData.__guidStringPropertyName, 13, PropertyType.String, this._guidString);
        }

        [System.CodeDom.Compiler.GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual void SetProperty(INamedProperty namedProperty)
        {
            if (namedProperty.Id == null)
            {
                throw new ArgumentException("Property id is missing.", "namedProperty");
            }
            switch (namedProperty.Id.Value)
            {
                case 0:
                {
                    this._creationDate = ValueExtractor.GetValue<DateTime>(namedProperty);
                    break;
                }
                case 1:
                {
                    this._dateOfBirth = ValueExtractor.GetValue<DateTime>(namedProperty);
                    break;
                }
                case 2:
                {
                    this._firstName = ValueExtractor.GetValue<string>(namedProperty);
                    break;
                }
                case 3:
                {
                    this._lastName = ValueExtractor.GetValue<string>(namedProperty);
                    break;
                }
                case 4:
                {
                    this._patientNumber = ValueExtractor.GetValue<string>(namedProperty);
                    break;
                }
                case 5:
                {
                    this._gender = ValueExtractor.GetValue<Gender>(namedProperty);
                    break;
                }
                case 6:
                {
                    this._address1 = ValueExtractor.GetValue<string>(namedProperty);
                    break;
                }
                case 7:
                {
                    this._address2 = ValueExtractor.GetValue<string>(namedProperty);
                    break;
                }
                case 8:
                {
                    this._postalCode = ValueExtractor.GetValue<string>(namedProperty);
                    break;
                }
                case 9:
                {
                    this._city = ValueExtractor.GetValue<string>(namedProperty);
                    break;
                }
                case 10:
                {
                    this._homePhone = ValueExtractor.GetValue<string>(namedProperty);
                    break;
                }
                case 11:
                {
                    this._workPhone = ValueExtractor.GetValue<string>(namedProperty);
                    break;
                }
                case 12:
                {
                    this._email = ValueExtractor.GetValue<string>(namedProperty);
                    break;
                }
                case 13:
                {
                    this._guidString = ValueExtractor.GetValue<string>(namedProperty);
                    break;
                }
                default:
                {
                    throw new ArgumentException(
                        Format.Invariant(
                            "Cannot set value of unknown property with id={0}, name={1}.",
                            namedProperty.Id.Value, namedProperty.Name));
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
        {
            keyCompatibility = KeyCompatibility.Full;
            if (propertyId == null)
            {
                throw new ArgumentException("Property id is missing.", "propertyId");
            }
            switch (propertyId.Value)
            {
                default:
                {
                    throw new ArgumentException(
                        Format.Invariant(
                            "Cannot create child for unknown property with id={0}, name={1}.",
                            propertyId.Value, propertyName));
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
        {
            return null;
        }

        #endregion IModelNode implementation
    }

    partial class PersonalData
    {
        // NOTE: The model node needs an [ModelNode] attribute.

        #region IKeyedModelNode implementation

        [System.CodeDom.Compiler.GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IKey Key
        {
            get
            {
                return Norlebex.ModelFramework.Services.Key.Empty;
            }
        }

        #endregion IKeyedModelNode implementation
    }

    partial class PersonalData : IXmlSerializable
    {
        public override void ReadXml(XmlReader r)
        {
            r.ReadPrimitiveValueProperty(__creationDatePropertyName, ref this._creationDate);
            r.ReadPrimitiveValueProperty(__dateOfBirthPropertyName, ref this._dateOfBirth);
            r.ReadStringProperty(__firstNamePropertyName, ref this._firstName);
            r.ReadStringProperty(__lastNamePropertyName, ref this._lastName);
            r.ReadStringProperty(__patientNumberPropertyName, ref this._patientNumber);
            r.ReadEnumProperty<Gender>(__genderPropertyName, ref this._gender);
            r.ReadStringProperty(__address1PropertyName, ref this._address1);
            r.ReadStringProperty(__address2PropertyName, ref this._address2);
            r.ReadStringProperty(__postalCodePropertyName, ref this._postalCode);
            r.ReadStringProperty(__cityPropertyName, ref this._city);
            r.ReadStringProperty(__homePhonePropertyName, ref this._homePhone);
            r.ReadStringProperty(__workPhonePropertyName, ref this._workPhone);
            r.ReadStringProperty(__emailPropertyName, ref this._email);
            r.ReadStringProperty(__guidStringPropertyName, ref this._guidString);
        }
    }

    partial class PersonalData
    {
        public override void WriteXml(XmlWriter w)
        {
            w.WritePrimitiveValueProperty(__creationDatePropertyName, this._creationDate);
            w.WritePrimitiveValueProperty(__dateOfBirthPropertyName, this._dateOfBirth);
            w.WriteStringProperty(__firstNamePropertyName, this._firstName);
            w.WriteStringProperty(__lastNamePropertyName, this._lastName);
            w.WriteStringProperty(__patientNumberPropertyName, this._patientNumber);
            w.WriteEnumProperty(__genderPropertyName, this._gender);
            w.WriteStringProperty(__address1PropertyName, this._address1);
            w.WriteStringProperty(__address2PropertyName, this._address2);
            w.WriteStringProperty(__postalCodePropertyName, this._postalCode);
            w.WriteStringProperty(__cityPropertyName, this._city);
            w.WriteStringProperty(__homePhonePropertyName, this._homePhone);
            w.WriteStringProperty(__workPhonePropertyName, this._workPhone);
            w.WriteStringProperty(__emailPropertyName, this._email);
            w.WriteStringProperty(__guidStringPropertyName, this._guidString);
        }
    }
}
