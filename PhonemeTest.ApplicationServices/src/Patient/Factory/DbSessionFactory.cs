/*
 * Reads and writes rows of the Session table, each tied to a patient through fkPatientId. Rows
 * become session envelopes created by the injected factory, with only Id and CreationDate filled.
 * SaveSession updates the row when the envelope already has a positive Id, or inserts one and
 * returns the new key. The scalar helpers find a patient's highest session Id or test whether a
 * session belongs to a patient.
 */
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.Library.Data;
using System;
using System.Data;
using System.Data.Common;

namespace Norlebex.PhonemeTest.ApplicationServices.Patient.Factory
{
    public class DbSessionFactory : DataFactory<ISessionEnvelope>
    {
        private const string TableName = "Session";

        private const string Id = "Id";
        private const string FkId = "fkPatientId";
        // not editable
        private const string CreationDate = "CreationDate";

        private readonly ISessionFactory _sessionFactory;

        public DbSessionFactory(ISqlCeDatabase database, DbConnection readerConnection, ISessionFactory sessionFactory)
            : base (database, readerConnection, TableName, Id)
        {
            Guard.ArgumentNotNull(sessionFactory, "sessionFactory");
            _sessionFactory = sessionFactory;
        }

        /// <summary>
        /// Converts a row in the database to a DB session layer object. The data must be
        /// complete in the SELECT statement.
        /// </summary>
        public override ISessionEnvelope DataObject(IDataRecord record)
        {
            if (record == null)
            {
                // A null record yields null rather than an empty envelope.
                return null;
            }

            ISessionEnvelope session = _sessionFactory.CreateNewEnvelope();
            session.Id = record.AsInt32(Id);
            session.CreationDate = record.AsDateTime(CreationDate);
            return session;
        }

        /// <summary>
        /// Test result is either inserted or updated by this method.
        /// </summary>
        public int SaveSession(int patientId, ISessionEnvelope sessionEnvelope)
        {
            var parameters = new System.Collections.Generic.List<IDataParameter>();
            AddParameter(parameters, FkId, DbType.Int32, patientId);
            AddParameter(parameters, CreationDate, DbType.DateTime, sessionEnvelope.CreationDate);

            // A positive Id means the row already exists. That same Id is returned, so callers can
            // treat both branches alike.
            if (sessionEnvelope.Id > 0)
            {
                UpdateObject(sessionEnvelope.Id, parameters);
                return sessionEnvelope.Id;
            }
            // The envelope's Id is not changed here. The caller must keep the returned key, or a
            // later save inserts the session again.
            return InsertObjectWithAutoId(parameters);
        }

        public System.Collections.Generic.List<ISessionEnvelope> GetDbSessionInfoList(int patientId)
        {
            var parameters = new System.Collections.Generic.List<IDataParameter>();
            AddParameter(parameters, FkId, DbType.Int32, patientId);
            return DataList(parameters, true, CreationDate);
        }

        /// <summary>
        /// For newly created patients it may occur that they do not possess a session yet. In this case, 0
        /// is returned.
        /// </summary>
        public int GetLastSessionId(int patientId)
        {
            // The highest Id is taken as the last session, which relies on Ids growing with each
            // insert. For example, sessions 3 and 7 give 7.
            string sql = Format.Invariant("SELECT MAX({0}) FROM {1} WHERE {2} = {3}",
                                      Id, TableName, FkId, patientId);
            object val = base.ExecuteScalar(sql);

            // MAX over no rows yields DBNull, which is mapped to 0.
            return Convert.IsDBNull(val) ? 0 : (int)val;
        }

        internal bool SessionExists(int patientId, int sessionId)
        {
            string sql = Format.Invariant("SELECT {0} FROM {1} WHERE {2} = {3} AND {0} = {4}",
                                      Id, TableName, FkId, patientId, sessionId);
            object val = base.ExecuteScalar(sql);

            // No matching row gives null from the scalar query, and DBNull is treated the same
            // way. Either result means the session does not belong to the patient.
            return val != null && !Convert.IsDBNull(val);
        }

    }
}
