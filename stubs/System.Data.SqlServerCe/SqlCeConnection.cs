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
                object source;
                new DbConnectionStringBuilder { ConnectionString = value }.TryGetValue("Data Source", out source);
                base.ConnectionString = new SqliteConnectionStringBuilder
                {
                    DataSource = Convert.ToString(source),
                    Mode = SqliteOpenMode.ReadWrite,
                    ForeignKeys = true
                }.ToString();
            }
        }

        // Only commands made through DbConnection are SQL Server Compact commands; SQLite's own
        // internal commands (CreateCommand) stay plain.
        protected override DbCommand CreateDbCommand()
        {
            return new SqlCeCommand { Connection = this, CommandTimeout = this.DefaultTimeout, Transaction = this.Transaction };
        }
    }
}
