/*
 * Generic base for table-bound data access over SQL Server Compact. A subclass supplies the table
 * name, the id column and a DataObject mapper, and the inherited methods build SELECT, INSERT,
 * UPDATE and DELETE text from parameter lists. The parameter names made by AddParameter ('@' plus
 * column name) also serve as the column names when the statements are assembled. Reads reuse one
 * cached reader connection, and each write opens and closes its own connection. When Transaction
 * is set, every command instead runs on the transaction's connection and nothing is closed per
 * call; DataTransaction sets and clears Transaction through IDataFactory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Globalization;
using System.Linq;
using System.Text;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Library.Data
{
    /// <summary>
    /// The interface to handle database transactions.
    /// </summary>
    public interface IDataFactory
    {
        /// <summary>
        /// Set by DataTransaction when it begins and reset to null when it is disposed; while
        /// non-null, every command of the factory runs on its connection.
        /// </summary>
        DbTransaction Transaction { get; set; }
    }

    /// <summary>
    /// The base factory to handle data read / write access.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class DataFactory<T> : IDataFactory, IDisposable
    {
        private string _tableName;
        private string _idField;
        /// <summary>
        /// Source of fresh connections whenever no transaction is active.
        /// </summary>
        private ISqlCeDatabase _database;
        /// <summary>
        /// Connection shared by all read methods; created on the first read when not supplied, and
        /// kept open until Dispose.
        /// </summary>
        private DbConnection _readerConnection;
        /// <summary>
        /// True when the reader connection came from the caller, which keeps Dispose from disposing
        /// it.
        /// </summary>
        private bool _readerConnectionExternallyProvided;

        /// <summary>
        /// Gets the instance of the data object.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <returns></returns>
        public abstract T DataObject(IDataRecord record);

        /// <summary>
        /// Freigabe der genutzten Connection zufolge Verlassen des 'using'-Abschnitts (sofern die Connection nicht von insatnzierter DataTransaction bereit gestellt wird)
        /// </summary>
        public virtual void Dispose()
        {
            // Connections opened for writes are already closed by FinalizeConnection, so only a
            // reader connection created by this factory is left to dispose here.
            if (this._readerConnection != null && !this._readerConnectionExternallyProvided)
            {
                this._readerConnection.Dispose();
            }
        }

        /// <summary>
        /// Gets or sets the database Transaction.
        /// </summary>
        /// <value>
        /// The Transaction.
        /// </value>
        public DbTransaction Transaction { get; set; }

        /// <summary>
        /// Initializes a new factory in the state of free the connection after leaving the 'using'-section.
        /// </summary>
        /// <param name="database"></param>
        /// <param name="tableName"></param>
        /// <param name="idField"></param>
        protected DataFactory(ISqlCeDatabase database, string tableName, string idField)
        {
            this.Init(database, null, tableName, idField);
        }

        /// <summary>
        /// Leaves the table name, id column and database null.
        /// </summary>
        protected DataFactory()
        { }

        /// <summary>
        /// Die Factoryklasse, wo die Connection extern hereingegeben werden kann.
        /// </summary>
        /// <param name="database"></param>
        /// <param name="readerConnection"></param>
        /// <param name="tableName"></param>
        /// <param name="idField"></param>
        protected DataFactory(ISqlCeDatabase database, DbConnection readerConnection, string tableName, string idField)
        {
            this.Init(database, readerConnection, tableName, idField);
        }

        /// <summary>
        /// Initialisieren der verwendeten Member
        /// </summary>
        /// <param name="database"></param>
        /// <param name="readerConnection"></param>
        /// <param name="tableName"></param>
        /// <param name="idField"></param>
        private void Init(ISqlCeDatabase database, DbConnection readerConnection, string tableName, string idField)
        {
            this._database = database;
            this._tableName = tableName;
            this._idField = idField;
            this._readerConnection = readerConnection;
            // Any non-null connection counts as owned by the caller.
            this._readerConnectionExternallyProvided = readerConnection != null;
        }

        /// <summary>
        /// Byilden einer neuen eigenen Transaction
        /// </summary>
        /// <returns></returns>
        public DataTransaction CreateOwnTransaction()
        {
            // With no active transaction this opens a fresh connection. DataTransaction then
            // begins the transaction on it and stores it in this factory's Transaction, so later
            // calls run inside it until the DataTransaction is disposed.
            DbConnection dbConnection = this.CreateConnection();
            return DataTransaction.CreateTransaction(dbConnection, this);
        }

        #region DataList
        public List<T> DataList(List<IDataParameter> parameters, bool useAndCondition)
        {
            // String parameters match by substring and all others by equality; e.g. Name "ab" and
            // Id 3 with AND give SELECT * FROM T WHERE Name LIKE @Name AND Id = @Id.
            string whereStatement = this.BuildWhereStatement(parameters, useAndCondition);
            string commandText = Format.Invariant("SELECT * FROM {0} {1}", this._tableName, whereStatement);
            return this.DoDataList(commandText, parameters);
        }

        public List<T> DataList(List<IDataParameter> parameters, bool useAndCondition, string orderField)
        {
            string whereStatement = this.BuildWhereStatement(parameters, useAndCondition);
            string commandText = Format.Invariant("SELECT * FROM {0} {1}", this._tableName, whereStatement);
            // ORDER BY is added only for a non-empty orderField, whose text goes into the
            // statement unchanged, e.g. "Name DESC".
            if (!String.IsNullOrEmpty(orderField)) commandText = Format.Invariant("{0} ORDER BY {1}", commandText, orderField);
            return this.DoDataList(commandText, parameters);
        }

        /// <summary>
        /// Runs SQL supplied by the caller and maps every row through DataObject.
        /// </summary>
        public List<T> DataList(string commandText, List<IDataParameter> parameters)
        {
            return this.DoDataList(commandText, parameters);
        }

        /// <summary>
        /// Hands the open reader to the callback instead of mapping rows; the callback must finish
        /// reading before it returns, because the reader is closed right after.
        /// </summary>
        public void DataList(string commandText, List<IDataParameter> parameters, ReaderMethod method)
        {
            DbConnection readerConnection = this.CreateReaderConnection();
            using (DbCommand command = CreateCommand(readerConnection, this.Transaction, commandText, parameters))
            {
                try
                {
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        method(reader);
                        reader.Close();
                    }
                }
                finally
                {
                    // Detaches the caller's parameter objects from the command once it has run,
                    // even when execution threw.
                    command.Parameters.Clear();
                }
            }
        }


        /// <summary>
        /// Same as the ReaderMethod overload, with the callback given as an Action.
        /// </summary>
        public void DataList(string commandText, List<IDataParameter> parameters, Action<IDataReader> method)
        {
            DbConnection readerConnection = this.CreateReaderConnection();
            using (DbCommand command = CreateCommand(readerConnection, this.Transaction, commandText, parameters))
            {
                try
                {
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        method(reader);
                        reader.Close();
                    }
                }
                finally
                {
                    command.Parameters.Clear();
                }
            }
        }

        #endregion

        #region CRUD
        /// <summary>
        /// Reads at most one row whose id column equals idValue; when none matches, the result
        /// stays default(T), which is null for reference types.
        /// </summary>
        public T GetObjectFromId(int idValue)
        {
            T returnValue = default(T);
            string commandText = Format.Invariant("SELECT * FROM {0} WHERE {1} = @{1}", this._tableName, this._idField);
            List<IDataParameter> parameters = new List<IDataParameter>();
            AddParameter(parameters, this._idField, DbType.Int32, idValue);
            DbConnection dbConnection = this.CreateReaderConnection();
            using (DbCommand dbCommand = CreateCommand(dbConnection, this.Transaction, commandText, parameters))
            {
                try
                {
                    using (DbDataReader dataReader = dbCommand.ExecuteReader(CommandBehavior.SingleRow))
                    {
                        // SingleRow lets the provider stop after the first row, and only that row
                        // is mapped.
                        if (dataReader.Read()) returnValue = this.DataObject(dataReader);
                        dataReader.Close();
                    }
                }
                finally
                {
                    dbCommand.Parameters.Clear();
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Runs raw SQL without parameters on a write connection, closed afterwards unless a
        /// transaction is active.
        /// </summary>
        public object ExecuteScalar(string commandText)
        {
            return this.DoExecuteScalar(commandText);
        }

        /// <summary>
        /// Returns the affected row count reported by ExecuteNonQuery.
        /// </summary>
        public int ExecuteQuery(string commandText)
        {
            return this.DoExecuteQuery(commandText);
        }

        /// <summary>
        /// DoInsertObject returns a key only when the identity is requested, so this returns -1
        /// after a successful insert.
        /// </summary>
        public int InsertObject(List<IDataParameter> parameters)
        {
            return this.DoInsertObject(parameters, false);
        }

        public int InsertObjectWithAutoId(List<IDataParameter> parameters)
        {
            int keyId = this.DoInsertObject(parameters, true);
            // Only zero raises the exception; -1, which DoInsertObject returns when no identity
            // was read, is passed through.
            if (keyId == 0) throw new DataException("The auto generated id from the database must be greater than 0.");
            return keyId;
        }

        public void UpdateObject(int idValue, List<IDataParameter> parameters)
        {
            StringBuilder fieldList = new StringBuilder();
            foreach (IDataParameter parameter in parameters)
            {
                fieldList.AppendFormat(CultureInfo.InvariantCulture, "{0} = {1},", parameter.ParameterName.TrimStart('@'), parameter.ParameterName);
            }
            // The id parameter is added after the SET list is built, so the key appears only in
            // the WHERE clause. The caller's list keeps this extra parameter afterwards.
            AddParameter(parameters, this._idField, DbType.Int32, idValue);
            string commandText = fieldList.ToString().TrimEnd(new char[] { ',' });
            commandText = Format.Invariant("UPDATE {0} SET {1} WHERE {2} = @{2}", this._tableName, commandText, this._idField);
            DbConnection connection = this.CreateConnection();
            try
            {
                using (DbCommand command = CreateCommand(connection, this.Transaction, commandText, parameters))
                {
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    finally
                    {
                        command.Parameters.Clear();
                    }
                }
            }
            finally
            {
                // Runs even when the update throws, so a connection opened for this call is not
                // left open.
                this.FinalizeConnection(connection);
            }
        }

        /// <summary>
        /// Deletes the row whose id column equals idValue, inside the current transaction if one is
        /// set.
        /// </summary>
        public void DeleteObject(int idValue)
        {
            string commandText = Format.Invariant("DELETE FROM {0} WHERE {1} = @{1}", this._tableName, this._idField);
            List<IDataParameter> parameters = new List<IDataParameter>();
            AddParameter(parameters, this._idField, DbType.Int32, idValue);
            DbConnection connection = this.CreateConnection();
            try
            {
                using (DbCommand command = CreateCommand(connection, this.Transaction, commandText, parameters))
                {
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    finally
                    {
                        command.Parameters.Clear();
                    }
                }
            }
            finally
            {
                this.FinalizeConnection(connection);
            }
        }

        public void DeleteObjects(IList<int> idValues)
        {
            // A null list throws; an empty list runs no statement at all.
            Guard.ArgumentNotNull(idValues, "idValues");
            int count = idValues.Count;
            if (count > 0)
            {
                StringBuilder sqlExpression = new StringBuilder();
                // Each id gets its own numbered parameter, joined with OR; for ids [5, 8, 9] and
                // id column Id: DELETE FROM T WHERE Id = @Id_0 OR Id = @Id_1 OR Id = @Id_2.
                sqlExpression.Append(Format.Invariant("DELETE FROM {0} WHERE {1} = @{1}_0 ", this._tableName, this._idField));
                for (int i = 1; i < count; i++)
                {
                    sqlExpression.Append(Format.Invariant("OR {0} = @{0}_{1} ", this._idField, i));
                }
                List<IDataParameter> parameters = new List<IDataParameter>();
                for (int i = 0; i < count; i++)
                {
                    // CreateParameter adds the '@', so the name Id_1 becomes @Id_1, matching the
                    // statement text; a repeated id simply gets its own parameter.
                    this.AddParameter(parameters, Format.Invariant("{0}_{1}", this._idField, i), DbType.Int32, idValues[i]); }
                DbConnection connection = this.CreateConnection();
                try
                {
                    using (DbCommand command = CreateCommand(connection, this.Transaction, sqlExpression.ToString(), parameters))
                    {
                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        finally
                        {
                            command.Parameters.Clear();
                        }
                    }
                }
                finally
                {
                    this.FinalizeConnection(connection);
                }
            }
        }

        #endregion

        /// <summary>
        /// Callers pass bare column names; the parameter created is named '@' plus that name.
        /// </summary>
        protected void AddParameter(List<IDataParameter> parameters, string name, DbType type, object value)
        {
            IDataParameter databaseParameter = CreateParameter(name, type, value);
            // A null value yields no parameter, so that column is silently left out of the
            // statement.
            if (databaseParameter != null) parameters.Add(databaseParameter);
        }

        /// <summary>
        /// One condition per parameter, all joined by the same connector (AND or OR). An empty list
        /// returns an empty string, so the SELECT has no filter.
        /// </summary>
        protected string BuildWhereStatement(List<IDataParameter> parameters, bool useAndCondition)
        {
            // prepare the command parameters
            StringBuilder whereStatement = new StringBuilder();
            if (parameters.Count > 0)
            {
                string addition = "WHERE ";
                foreach (IDataParameter item in parameters)
                {
                    whereStatement.Append(addition);
                    if (item.DbType == DbType.String)
                    {
                        // The caller's parameter object is changed in place: "ab" becomes "%ab%"
                        // and is compared with LIKE. Reusing the same list for another WHERE wraps
                        // the value again.
                        item.Value = Format.Invariant("%{0}%", item.Value.ToString());
                        whereStatement.AppendFormat(CultureInfo.InvariantCulture, "{0} LIKE {1}", item.ParameterName.TrimStart('@'), item.ParameterName);
                    }
                    else
                    {
                        whereStatement.AppendFormat(CultureInfo.InvariantCulture, "{0} = {1}", item.ParameterName.TrimStart('@'), item.ParameterName);
                    }
                    // The connector is set only after the first condition, so "WHERE " is written
                    // once at the start.
                    addition = useAndCondition ? " AND " : " OR ";
                }
            }
            return whereStatement.ToString();
        }

        /// <summary>
        /// Returns null for a null value and for any DbType not handled below, e.g. DbType.Object;
        /// AddParameter then drops the parameter.
        /// </summary>
        private static IDataParameter CreateParameter(string name, DbType type, object value)
        {
            SqlDbType sqlDbType;
            SqlCeParameter parameter;
            if (value != null)
            {
                try
                {
                    // Each DbType is mapped to its SQL Server type and the value converted with
                    // the invariant culture; conversion errors are passed on to the caller.
                    switch (type)
                    {
                        case DbType.Byte:
                            sqlDbType = SqlDbType.TinyInt;
                            value = Convert.ToByte(value, CultureInfo.InvariantCulture);
                            break;
                        case DbType.Int16:
                            sqlDbType = SqlDbType.SmallInt;
                            value = Convert.ToInt16(value, CultureInfo.InvariantCulture);
                            break;
                        case DbType.Int32:
                            sqlDbType = SqlDbType.Int;
                            value = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                            break;
                        case DbType.Int64:
                            sqlDbType = SqlDbType.BigInt;
                            value = Convert.ToInt64(value, CultureInfo.InvariantCulture);
                            break;
                        case DbType.Single:
                            sqlDbType = SqlDbType.Real;
                            value = Convert.ToSingle(value, CultureInfo.InvariantCulture);
                            break;
                        case DbType.Double:
                            sqlDbType = SqlDbType.Float;
                            value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                            break;
                        case DbType.Boolean:
                            sqlDbType = SqlDbType.Bit;
                            value = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                            break;
                        case DbType.StringFixedLength:
                            sqlDbType = SqlDbType.Char;
                            // A fixed-length string is converted to a single char, so values
                            // longer than one character fail with an exception.
                            value = Convert.ToChar(value, CultureInfo.InvariantCulture);
                            break;
                        case DbType.Date:
                            sqlDbType = SqlDbType.Date;
                            value = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                            break;
                        case DbType.DateTime:
                            sqlDbType = SqlDbType.DateTime;
                            value = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                            break;
                        case DbType.DateTime2:
                            sqlDbType = SqlDbType.DateTime2;
                            value = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                            break;
                        case DbType.Time:
                            sqlDbType = SqlDbType.Time;
                            // Time values are held as DateTime after conversion.
                            value = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                            break;
                        case DbType.Decimal:
                            sqlDbType = SqlDbType.Decimal;
                            value = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                            break;
                        case DbType.Currency:
                            sqlDbType = SqlDbType.Money;
                            value = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                            break;
                        case DbType.String:
                            sqlDbType = SqlDbType.NVarChar;
                            value = Convert.ToString(value, CultureInfo.InvariantCulture);
                            break;
                        case DbType.Guid:
                            sqlDbType = SqlDbType.UniqueIdentifier;
                            // The Guid is built from the value's string form, so both Guid values
                            // and GUID strings are accepted.
                            value = new Guid(Convert.ToString(value, CultureInfo.InvariantCulture));
                            break;
                        case DbType.Binary:
                            sqlDbType = SqlDbType.VarBinary;
                            // Byte arrays longer than 8000 bytes switch to Image, e.g. 9000 bytes;
                            // binary values are passed through without conversion.
                            if (value is byte[] && ((byte[])value).Length > 8000) sqlDbType = SqlDbType.Image;
                            break;
                        default:
                            return null;
                    }
                }
                catch
                {
                    throw;
                }
                parameter = new SqlCeParameter(Format.Invariant("@{0}", name), sqlDbType);
                parameter.Value = value;
                return parameter;
            }
            return null;
        }

        /// <summary>
        /// Without a transaction each call opens a new connection that the caller must pass to
        /// FinalizeConnection. With one, it returns the transaction's connection, which stays open.
        /// </summary>
        private DbConnection CreateConnection()
        {
            if (this.Transaction == null) {
                DbConnection result = this._database.CreateConnection();
                result.Open();
                return result;
            }
            return this.Transaction.Connection;
        }

        private DbConnection CreateReaderConnection()
        {
            if (this.Transaction == null)
            {
                // The first read creates and opens the shared reader connection; later reads reuse
                // it, and nothing here closes it before Dispose.
                if (this._readerConnection == null) this._readerConnection = this.CreateConnection();
                return this._readerConnection;
            }
            return this.Transaction.Connection;
        }

        private static DbCommand CreateCommand(DbConnection connection, DbTransaction transaction, string commandText, List<IDataParameter> parameters)
        {
            // A reader connection supplied by the caller may still be closed, so it is opened on
            // first use here.
            if (connection.State != ConnectionState.Open) connection.Open();
            DbCommand command = connection.CreateCommand();
            // A null transaction is allowed and leaves the command outside any transaction.
            command.Transaction = transaction;
            command.CommandText = commandText;
            // A null list is allowed and gives a command without parameters, as used by
            // ExecuteScalar and ExecuteQuery.
            if (parameters != null) command.Parameters.AddRange(parameters.ToArray());
            return command;
        }

        private void FinalizeConnection(DbConnection dbConnection)
        {
            // A transaction's connection stays open for its later commands; only per-call
            // connections are closed and disposed here.
            if (this.Transaction == null)
            {
                dbConnection.Close();
                dbConnection.Dispose();
            }
        }

        private List<T> DoDataList(string commandText, List<IDataParameter> parameters)
        {
            List<T> returnValue = new List<T>();
            DbConnection readerConnection = this.CreateReaderConnection();
            using (DbCommand command = CreateCommand(readerConnection, this.Transaction, commandText, parameters))
            {
                try
                {
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            T dataObject = this.DataObject(reader);
                            // Rows for which DataObject returns null are skipped, so the list can
                            // be shorter than the result set.
                            if (dataObject != null) returnValue.Add(dataObject);
                        }
                        reader.Close();
                    }
                }
                finally
                {
                    command.Parameters.Clear();
                }
            }
            return returnValue;
        }

        private int DoExecuteQuery(string commandText)
        {
            DbConnection connection = this.CreateConnection();
            try {
                using (DbCommand command = CreateCommand(connection, this.Transaction, commandText, null)) {
                    // execute the command and return a result
                    return command.ExecuteNonQuery();
                }
            }
            finally
            {
                this.FinalizeConnection(connection);
            }
        }

        private object DoExecuteScalar(string commandText)
        {
            DbConnection connection = this.CreateConnection();
            try {
                using (DbCommand command = CreateCommand(connection, this.Transaction, commandText, null)) {
                    // execute the command and return a result
                    return command.ExecuteScalar();
                }
            }
            finally
            {
                this.FinalizeConnection(connection);
            }
        }

        private int DoInsertObject(List<IDataParameter> parameters, bool withAutoId)
        {
            // prepare the command parameters
            StringBuilder columns = new StringBuilder();
            StringBuilder values = new StringBuilder();
            foreach (IDataParameter param in parameters)
            {
                columns.AppendFormat(CultureInfo.InvariantCulture, "{0},", param.ParameterName.TrimStart('@'));
                values.AppendFormat(CultureInfo.InvariantCulture, "{0},", param.ParameterName);
            }
            string columnsList = columns.ToString().TrimEnd(new char[] { ',' });
            string valuesList = values.ToString().TrimEnd(new char[] { ',' });
            string commandText = Format.Invariant("INSERT INTO {0} ({1}) VALUES ({2})", this._tableName, columnsList, valuesList);
            DbConnection connection = this.CreateConnection();
            try
            {
                using (DbCommand command = CreateCommand(connection, this.Transaction, commandText, parameters))
                {
                    int result;
                    try
                    {
                        // execute the command and return a result
                        result = command.ExecuteNonQuery();
                    }
                    finally
                    {
                        // Clearing the parameters here lets the same command run the identity
                        // query without the insert's parameters.
                        command.Parameters.Clear();
                    }
                    // The identity is read only when exactly one row was inserted, on the same
                    // command and connection, since @@IDENTITY is scoped to the connection.
                    if (withAutoId && result == 1)
                    {
                        command.CommandText = "SELECT @@IDENTITY";
                        object scope = command.ExecuteScalar();
                        // A DBNull identity falls through to the -1 result.
                        if (!Convert.IsDBNull(scope))
                        {
                            return Convert.ToInt32(scope, CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            finally
            {
                this.FinalizeConnection(connection);
            }
            return -1;
        }

        /// <summary>
        /// A delegate method for returning a DataObject collection from a reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public delegate void ReaderMethod(IDataReader reader);
    }
}
