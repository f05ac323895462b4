using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Library.Data
{
    /// <summary>
    /// Abstraction over the database so factories can be given any source of connections.
    /// </summary>
    public interface ISqlCeDatabase
    {
        /// <summary>
        /// Gets the connection string.
        /// </summary>
        /// <value>
        /// The connection string.
        /// </value>
        string ConnectionString { get; }
        /// <summary>
        /// Creates the connection.
        /// </summary>
        /// <returns></returns>
        DbConnection CreateConnection();
    }

    internal sealed class SqlCeDatabase : ISqlCeDatabase
    {
        private readonly string _connectionString;

        internal SqlCeDatabase(string connectionString)
        {
            // An empty or null connection string is rejected at construction rather than at first
            // connect.
            this._connectionString = Guard.ArgumentNotNullOrEmpty(connectionString, "connectionString");
        }

        ///<summary>Der Connectionstring zur Datenbank.</summary>
        public string ConnectionString
        {
            get
            {
                return this._connectionString;
            }
        }

        ///<summary>Liefert eine NEUE Connection ohne Offene Transaktionen.</summary>
        ///<returns></returns>
        public DbConnection CreateConnection()
        {
            // Each call returns a new unopened connection; callers must open and dispose it
            // themselves.
            return new SqlCeConnection { ConnectionString = this.ConnectionString };
        }
    }
}
