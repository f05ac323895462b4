// Stands in for SQL Server Compact's SqlCeParameter: a SQLite parameter that keeps the DbType
// belonging to its SqlDbType.
using System.Data.SqlClient;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeParameter : SqliteParameter
    {
        public SqlCeParameter(string parameterName, SqlDbType dbType)
        {
            this.ParameterName = parameterName;
            // SQL Server's own mapping, e.g. NVarChar gives DbType.String.
            this.DbType = new SqlParameter(parameterName, dbType).DbType;
        }
    }
}
