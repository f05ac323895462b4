// Stands in for SQL Server Compact's SqlCeConnection (System.Data.SqlServerCe, not served):
// the database file that "Data Source" names is opened with SQLite.
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : SqliteConnection
    {
        /// <summary>
        /// Takes the connection string as SQL Server Compact writes it ("Data Source=...;...").
        /// </summary>
        public override string ConnectionString
        {
            set
            {
                // As SQL Server Compact: only an existing database file opens, and the foreign keys
                // of its schema (with their cascades) are always enforced.
                var given = new DbConnectionStringBuilder { ConnectionString = value };
                base.ConnectionString = new SqliteConnectionStringBuilder
                {
                    DataSource = (string)given["Data Source"],
                    Mode = SqliteOpenMode.ReadWrite,
                    ForeignKeys = true
                }.ToString();
            }
        }

        public override SqliteCommand CreateCommand()
        {
            return new SqlCeCommand { Connection = this };
        }
    }
}
