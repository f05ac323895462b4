/*
 * Runs one database transaction shared by a set of data factories. Creation opens the given
 * connection if needed, begins a ReadCommitted transaction and assigns it to each factory's
 * Transaction, so their commands use that connection. Commit and Rollback act on that transaction.
 * Dispose clears Transaction on every factory and closes the connection, without calling Commit or
 * Rollback itself.
 */
using System;
using System.Data;
using System.Data.Common;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Library.Data
{
    public class DataTransaction : IDisposable
    {
        private readonly DbTransaction _transaction;
        private readonly DbConnection _dbConnection;
        private readonly IDataFactory[] _usedDataFactories;

        public static DataTransaction CreateTransaction(DbConnection dbConnection, params IDataFactory[] factories)
        {
            return new DataTransaction(dbConnection, factories);
        }

        private DataTransaction(DbConnection dbConnection, params IDataFactory[] factories)
        {
            Guard.ArgumentNotNull(dbConnection, "dbConnection");
            // die explizite am Aufruf angegebene Liste der Factories, welche an der Transaktion teilnehmen
            Guard.ArgumentCollectionNotEmpty<IDataFactory>(factories, "factories");
            this._dbConnection = dbConnection;
            this._usedDataFactories = factories;
            if (this._dbConnection.State != ConnectionState.Open) this._dbConnection.Open();
            this._transaction = this._dbConnection.BeginTransaction(IsolationLevel.ReadCommitted);
            Guard.ArgumentNotNull(this._transaction, "_transaction");
            // an die aufgeführten Factories die Transaktion weiter geben
            foreach (IDataFactory factory in this._usedDataFactories) factory.Transaction = this._transaction;
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing Transaction first returns each factory to opening its own connection
                // per call.
                foreach (IDataFactory factory in this._usedDataFactories) factory.Transaction = null;
                this._dbConnection.Close();
            }
        }
        #endregion

        public void Commit()
        {
            this._transaction.Commit();
        }

        public void Rollback()
        {
            this._transaction.Rollback();
        }
    }
}
