/*
 * Shared base for readers and writers of the Patient table. It fixes the table name and the Id key
 * column for the generic data factory and holds the column names as constants for subclasses.
 * Derived factories build their SQL parameters with these names and use FillPersonalData to copy a
 * result row into a personal data object.
 */
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.Library.Data;
using System;
using System.Data;
using System.Data.Common;

namespace Norlebex.PhonemeTest.ApplicationServices.Patient.Factory
{
    public abstract class DbPatientBaseFactory<T> : DataFactory<T>
    {
        private const string TableName = "Patient";

        protected const string Id = "Id";
        // not editable
        protected const string CreationDate = "CreationDate";
        // Personal data
        protected const string PatientNumber = "PatientNumber";
        protected const string FirstName = "FirstName";
        protected const string LastName = "LastName";
        protected const string Gender = "Gender";
        protected const string DateOfBirth = "DateOfBirth";
        protected const string Address1 = "Address1";
        protected const string Address2 = "Address2";
        protected const string City = "City";
        protected const string PostalCode = "PostalCode";
        protected const string HomePhone = "HomePhone";
        protected const string WorkPhone = "WorkPhone";
        protected const string Email = "Email";
        // Technical requirement (unique handling of patient, if patient number is not there)
        protected const string GuidString = "GuidString";

        protected DbPatientBaseFactory(ISqlCeDatabase database, DbConnection readerConnection) 
            : base(database, readerConnection, TableName, Id)
        {
        }

        /// <summary>
        /// Only CreationDate is set. Id keeps DbPatient's default of 0.
        /// </summary>
        public IDbPatient CreatePatient()
        {
            IDbPatient patient = new DbPatient();
            patient.CreationDate = DateTime.Now;
            return patient;
        }

        protected void FillPersonalData(IDataRecord record, IPersonalData personalData)
        {
            // The record must contain every column read below, which is why the queries in
            // DbPatientFactory select Patient.*.
            personalData.CreationDate = record.AsDateTime(CreationDate);
            personalData.PatientNumber = record.AsString(PatientNumber);
            personalData.FirstName = record.AsString(FirstName);
            personalData.LastName = record.AsString(LastName);
            // Gender is stored as an integer column and converted back to the enum here.
            // DbPatientFactory.SavePatient writes it with DbType.Int32.
            personalData.Gender = record.AsEnumValueFromInt<Gender>(Gender);
            personalData.DateOfBirth = record.AsDateTime(DateOfBirth);
            personalData.Address1 = record.AsString(Address1);
            personalData.Address2 = record.AsString(Address2);
            personalData.City = record.AsString(City);
            personalData.PostalCode = record.AsString(PostalCode);
            personalData.HomePhone = record.AsString(HomePhone);
            personalData.WorkPhone = record.AsString(WorkPhone);
            personalData.Email = record.AsString(Email);
        }
    }
}
