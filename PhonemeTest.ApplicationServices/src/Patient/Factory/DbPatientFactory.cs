/*
 * Maps Patient rows to domain patients and writes patients back. A read creates a patient through
 * the injected factory, sets its database Id and fills its personal data from the row. SavePatient
 * chooses update or insert depending on whether the patient already has a positive Id. On insert
 * it may also assign a patient number derived from the new Id.
 */
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.Library.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Norlebex.PhonemeTest.ApplicationServices.Patient.Factory
{
    public class DbPatientFactory : DbPatientBaseFactory<IPatient>
    {
        private readonly IPatientFactory _patientFactory;

        public DbPatientFactory(ISqlCeDatabase database, DbConnection readerConnection, IPatientFactory patientFactory) 
            : base(database, readerConnection)
        {
            Guard.ArgumentNotNull(patientFactory, "patientFactory");
            _patientFactory = patientFactory;
        }

        /// <summary>
        /// Converts a row in the database to a patient data object. The data must be
        /// complete in the SELECT statement.
        /// </summary>
        public override IPatient DataObject(IDataRecord record)
        {
            if (record == null)
            {
                // A null record yields null rather than an empty patient.
                return null;
            }

            IPatient patient = _patientFactory.CreateNew();
            patient.Id = record.AsInt32(Id);
            FillPersonalData(record, patient.PersonalData);

            return patient;
        }

        public List<IPatient> GetDbPatientInfoList()
        {
            List<IDataParameter> noParameters = null;
            // The LEFT JOIN keeps patients that have no last session, and for them SessionId and
            // SessionCreationDate come back null. No parameters are bound.
            return base.DataList(
                    "SELECT Patient.*, Session.Id AS SessionId, Session.CreationDate AS SessionCreationDate FROM Patient LEFT JOIN Session ON Patient.LastSessionId = Session.Id", noParameters);
        }

        public IPatient GetDbPatientInfo(int patientId)
        {
            var parameters = new List<IDataParameter>();
            base.AddParameter(parameters, Id, DbType.Int32, patientId);
            var patients = base.DataList("SELECT Patient.*, Session.Id AS SessionId, Session.CreationDate AS SessionCreationDate FROM Patient LEFT JOIN Session ON Patient.LastSessionId = Session.Id WHERE Patient.Id = @Id", parameters);
            // Both zero rows (an unknown Id) and more than one row give null.
            if (patients.Count != 1)
            {
                return null;
            }
            return patients[0];
        }

        public void SavePatient(IPatient patient)
        {
            var parameters = new List<IDataParameter>();
            base.AddParameter(parameters, CreationDate, DbType.DateTime, patient.PersonalData.CreationDate);
            base.AddParameter(parameters, PatientNumber, DbType.String, patient.PersonalData.PatientNumber);
            base.AddParameter(parameters, FirstName, DbType.String, patient.PersonalData.FirstName);
            base.AddParameter(parameters, LastName, DbType.String, patient.PersonalData.LastName);
            base.AddParameter(parameters, Gender, DbType.Int32, patient.PersonalData.Gender);
            base.AddParameter(parameters, DateOfBirth, DbType.DateTime, patient.PersonalData.DateOfBirth);
            base.AddParameter(parameters, Address1, DbType.String, patient.PersonalData.Address1);
            base.AddParameter(parameters, Address2, DbType.String, patient.PersonalData.Address2);
            base.AddParameter(parameters, City, DbType.String, patient.PersonalData.City);
            base.AddParameter(parameters, PostalCode, DbType.String, patient.PersonalData.PostalCode);
            base.AddParameter(parameters, HomePhone, DbType.String, patient.PersonalData.HomePhone);
            base.AddParameter(parameters, WorkPhone, DbType.String, patient.PersonalData.WorkPhone);
            base.AddParameter(parameters, Email, DbType.String, patient.PersonalData.Email);

            // An Id of 0 or less marks a patient that has not been stored yet.
            if (patient.Id > 0)
            {
                base.UpdateObject(patient.Id, parameters);
            }
            else
            {
                // GuidString is written only on insert, so an update does not send it.
                base.AddParameter(parameters, GuidString, DbType.String, patient.PersonalData.GuidString);
                // The autoincrement key returned by the insert becomes the patient's Id, so a
                // later save of the same object takes the update branch.
                patient.Id = base.InsertObjectWithAutoId(parameters);
                if (string.IsNullOrEmpty(patient.PersonalData.PatientNumber))
                {
                    // A patient saved without a number gets its Id as invariant text, so Id 42
                    // becomes "42". The parameters are cleared so that the second update writes
                    // only that column.
                    patient.PersonalData.PatientNumber = Format.ToInvariantString(patient.Id);
                    parameters.Clear();
                    base.AddParameter(parameters, PatientNumber, DbType.String, patient.PersonalData.PatientNumber);
                    base.UpdateObject(patient.Id, parameters);
                }
            }
        }
    }
}
