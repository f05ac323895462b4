// Stands in for SQL Server Compact's SqlCeCommand: carries the SQL Server Compact statements
// over to SQLite and gives scalar results the types SQL Server Compact gives.
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeCommand : SqliteCommand
    {
        private static readonly Regex Identity = new Regex(@"@@IDENTITY\b", RegexOptions.IgnoreCase);
        private static readonly Regex DeleteWithoutFrom = new Regex(@"^\s*DELETE\s+(?!FROM\b)", RegexOptions.IgnoreCase);

        public override string CommandText
        {
            get { return base.CommandText; }
            // "SELECT @@IDENTITY" is SQLite's last_insert_rowid() on the same connection;
            // "DELETE Patient" is SQLite's "DELETE FROM Patient".
            set { base.CommandText = DeleteWithoutFrom.Replace(Identity.Replace(value, "last_insert_rowid()"), "DELETE FROM "); }
        }

        public override object ExecuteScalar()
        {
            // SQLite hands back every integer as Int64; SQL Server Compact gives int values as Int32.
            object value = base.ExecuteScalar();
            return value is long number && number >= int.MinValue && number <= int.MaxValue ? (int)number : value;
        }
    }
}
