/*
 * Accesses the DBVersion table, using its SchemaVersion column as the key. Rows map to their
 * integer version number.
 */
using System;
using System.Data;
using System.Data.Common;

using Norlebex.PhonemeTest.Library.Data;

namespace Norlebex.PhonemeTest.ApplicationServices.Patient.Factory
{
    public class DbVersionFactory : DataFactory<int>
    {
        private const int LatestDbVersion = 100;

        private const string TableName = "DBVersion";

        private const string Id = "SchemaVersion";

        public DbVersionFactory(ISqlCeDatabase database, DbConnection readerConnection) 
            : base(database, readerConnection, TableName, Id)
        {
        }

        public override int DataObject(IDataRecord record)
        {
            if (record == null)
            {
                // A null record maps to version 0.
                return 0;
            }

            return record.AsInt32(Id);
        }

        /// <summary>
        /// Reads the current schema version from the database.
        /// </summary>
        public void CheckAndUpdateSchemaVersion()
        {
            object maxSchemaVersion = base.ExecuteScalar("SELECT MAX(SchemaVersion) FROM DBVersion");
            // An empty table makes MAX return DBNull, and in that case the method returns without
            // doing anything further.
            if (DBNull.Value.Equals(maxSchemaVersion))
            {
                return;
            }

            int dbVersion = (int)maxSchemaVersion;
        }
    }
}
