/*
 * Stores the serialized data of a session in the SessionData table, linked to its session through
 * the fkSessionId column. SaveSessionData looks up the session's row through GetDataObject and
 * then either inserts a new row or updates the one found, replacing the stored bytes.
 */
using Norlebex.PhonemeTest.Library.Data;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Norlebex.PhonemeTest.ApplicationServices.Patient.Factory
{
    public class DbSessionDataFactory : DataFactory<DbDataObject>
    {
        private const string TableName = "SessionData";

        private const string Id = "Id";
        /// <summary>
        /// Foreign key column holding the owning session's Id. Every lookup in this class filters
        /// on it.
        /// </summary>
        private const string FkId = "fkSessionId";
        private const string Data = "Data";

        public DbSessionDataFactory(ISqlCeDatabase database, DbConnection readerConnection)
            : base(database, readerConnection, TableName, Id)
        {
        }

        /// <summary>
        /// Converts a row in the database to a data object. The data must be
        /// complete in the SELECT statement.
        /// </summary>
        public override DbDataObject DataObject(IDataRecord record)
        {
            if (record == null)
            {
                return null;
            }

            var data = new DbDataObject
            {
                Id = record.AsInt32(Id),
                FkId = record.AsInt32(FkId),
                Data = record.AsByteArray(Data)
            };

            return data;
        }

        /// <summary>
        /// The parameter list is built first and shared by both branches, so insert and update
        /// write the same two columns.
        /// </summary>
        public void SaveSessionData(int sessionId, byte[] data)
        {
            var parameters = new List<IDataParameter>();
            AddParameter(parameters, FkId, DbType.Int32, sessionId);
            AddParameter(parameters, Data, DbType.Binary, data);

            var existing = GetDataObject(sessionId);
            if (existing == null)
            {
                InsertObject(parameters);
            }
            else
            {
                // The update is keyed by the row id of the session's existing data row.
                UpdateObject(existing.Id, parameters);
            }
        }

        /// <summary>
        /// Returns every data row belonging to the session, which may be an empty list.
        /// </summary>
        public List<DbDataObject> GetSessionDataList(int sessionId)
        {
            var parameters = new List<IDataParameter>();
            AddParameter(parameters, FkId, DbType.Int32, sessionId);
            return DataList(parameters, true);
        }

        public DbDataObject GetDataObject(int sessionId)
        {
            var parameters = new List<IDataParameter>();
            AddParameter(parameters, FkId, DbType.Int32, sessionId);
            var results = DataList(parameters, true);
            // Null is returned unless exactly one row belongs to the session.
            if (results.Count != 1)
            {
                return null;
            }
            return results[0];
        }
    }
}
