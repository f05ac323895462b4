using System;
using System.Xml.Serialization;

using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;

namespace Norlebex.PhonemeTest.Domain.Session
{
    [ModelNode]
    public partial class PersonalData : EntityBase, IPersonalData
    {
        #region Properties

        [ModelNodeProperty(Id = (ushort)0)]
        private DateTime _creationDate;
        [System.CodeDom.Compiler.GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __creationDatePropertyName = "CreationDate";
        public DateTime CreationDate
        {
            get
            {
                return _creationDate;
            }
            set
            {
                ChangeAndNotify(ref _creationDate, value, __creationDatePropertyName);
            }
        }

        [ModelNodeProperty(Id = (ushort)1)]
        private DateTime _dateOfBirth = new DateTime(1940, 1, 1);
        [System.CodeDom.Compiler.GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __dateOfBirthPropertyName = "DateOfBirth";
        public DateTime DateOfBirth
        {
            get
            {
                return _dateOfBirth;
            }
            set
            {
                ChangeAndNotify(ref _dateOfBirth, value, __dateOfBirthPropertyName);
                PropertyChangedEventHandlerExtensions.Notify(this.PropertyChanged, this, "Age");
            }
        }

        public int Age
        {
            get
            {
                DateTime today = DateTime.Today;
                int age = today.Year - DateOfBirth.Year;
                if (DateOfBirth > today.AddYears(-age))
                {
                    age--;
                }
                return age;
            }
        }

        [ModelNodeProperty(Id = (ushort)2)]
        private string _firstName;
        [System.CodeDom.Compiler.GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __firstNamePropertyName = "FirstName";
        public string FirstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                ChangeAndNotify(ref _firstName, value, __firstNamePropertyName);
            }
        }

        [ModelNodeProperty(Id = (ushort)3)]
        private string _lastName;
        [System.CodeDom.Compiler.GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __lastNamePropertyName = "LastName";
        public string LastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                ChangeAndNotify(ref _lastName, value, __lastNamePropertyName);
            }
        }

        [ModelNodeProperty(Id = (ushort)4)]
        private string _patientNumber;
        [System.CodeDom.Compiler.GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __patientNumberPropertyName = "PatientNumber";
        public string PatientNumber
        {
            get
            {
                return _patientNumber;
            }
            set
            {
                ChangeAndNotify(ref _patientNumber, value, __patientNumberPropertyName);
            }
        }

        [ModelNodeProperty(Id = (ushort)5, TypeHint = PropertyTypeHint.CustomEnum)]
        private Gender _gender;
        [System.CodeDom.Compiler.GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __genderPropertyName = "Gender";
        public Gender Gender
        {
            get
            {
                return _gender;
            }
            set
            {
                ChangeAndNotify(ref _gender, value, __genderPropertyName);
            }
        }

        [ModelNodeProperty(Id = (ushort)6)]
        private string _address1;
        [System.CodeDom.Compiler.GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __address1PropertyName = "Address1";
        public string Address1
        {
            get
            {
                return _address1;
            }
            set
            {
                ChangeAndNotify(ref _address1, value, __address1PropertyName);
            }
        }

        [ModelNodeProperty(Id = (ushort)7)]
        private string _address2;
        [System.CodeDom.Compiler.GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __address2PropertyName = "Address2";
        public string Address2
        {
            get
            {
                return _address2;
            }
            set
            {
                ChangeAndNotify(ref _address2, value, __address2PropertyName);
            }
        }

        [ModelNodeProperty(Id = (ushort)8)]
        private string _postalCode;
        [System.CodeDom.Compiler.GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __postalCodePropertyName = "PostalCode";
        public string PostalCode
        {
            get
            {
                return _postalCode;
            }
            set
            {
                ChangeAndNotify(ref _postalCode, value, __postalCodePropertyName);
            }
        }

        [ModelNodeProperty(Id = (ushort)9)]
        private string _city;
        [System.CodeDom.Compiler.GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __cityPropertyName = "City";
        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                ChangeAndNotify(ref _city, value, __cityPropertyName);
            }
        }

        [ModelNodeProperty(Id = (ushort)10)]
        private string _homePhone;
        [System.CodeDom.Compiler.GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __homePhonePropertyName = "HomePhone";
        public string HomePhone
        {
            get
            {
                return _homePhone;
            }
            set
            {
                ChangeAndNotify(ref _homePhone, value, __homePhonePropertyName);
            }
        }

        [ModelNodeProperty(Id = (ushort)11)]
        private string _workPhone;
        [System.CodeDom.Compiler.GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __workPhonePropertyName = "WorkPhone";
        public string WorkPhone
        {
            get
            {
                return _workPhone;
            }
            set
            {
                ChangeAndNotify(ref _workPhone, value, __workPhonePropertyName);
            }
        }

        [ModelNodeProperty(Id = (ushort)12)]
        private string _email;
        [System.CodeDom.Compiler.GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __emailPropertyName = "Email";
        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                ChangeAndNotify(ref _email, value, __emailPropertyName);
            }
        }

        [ModelNodeProperty(Id = (ushort)13)]
        private string _guidString;
        [System.CodeDom.Compiler.GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __guidStringPropertyName = "GuidString";
        public string GuidString
        {
            get
            {
                return _guidString;
            }
            set
            {
                ChangeAndNotify(ref _guidString, value, __guidStringPropertyName);
            }
        }

        #endregion Properties
    }
}
