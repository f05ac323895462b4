/*
 * Stores patients and their test sessions in a SQL Server Compact database, and answers the
 * fitting and audiogram repository calls with empty results. Every member that touches the
 * database first calls InitAndLock. That method takes the shared lock and, on the first call or
 * after a failed one, creates the database and its two connections, checks the schema version and
 * builds the row factories. Disposing the returned object at the end of the using block releases
 * the lock. A session is serialized to bytes and written as an envelope row plus a data row inside
 * one DataTransaction, which is rolled back and the error rethrown if either write fails.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.IO;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.Core.Threading;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using Norlebex.PhonemeTest.ApplicationServices.Patient.Factory;
using Norlebex.PhonemeTest.Domain.Audiogram;
using Norlebex.PhonemeTest.Domain.Fitting;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.Library.Data;

namespace Norlebex.PhonemeTest.ApplicationServices.Patient
{
    /// <summary>
    ///     Patient provider handles all DB access related stuff.
    ///     This is the only class that's allowed to use DB specific objects - all other classes has to use domain objects only!
    /// </summary>
    public class PatientProvider :
        IPatientRepository,
        ISessionRepository,
        IFittingRepository,
        IAudiogramRepository
    {
        /// <summary>
        /// Only its ConnectionString is read, once, when InitAndLock first builds the database.
        /// </summary>
        private readonly IDatabaseConfiguration _databaseConfiguration;
        
        /// <summary>
        /// The domain factories are not called here directly; they are handed to the DB patient and
        /// session factories when InitAndLock builds those.
        /// </summary>
        private readonly IPatientFactory _domainPatientFactory;
        private readonly ISessionFactory _domainSessionFactory;
        private readonly ILogService _logService;
        /// <summary>
        /// Turns a session into the bytes stored in its session data row, and those bytes back into
        /// a session.
        /// </summary>
        private readonly ISessionSerializationService _sessionSerializationService;
        /// <summary>
        /// Decides whether BeginTransaction hands out a transaction or null.
        /// </summary>
        private readonly TransactionConfiguration _transactionConfiguration;
        /// <summary>
        /// This field and the other database objects below stay null until the first successful
        /// InitAndLock, and every member that uses them goes through that method first.
        /// </summary>
        private DbPatientFactory _patientFactory;
        /// <summary>
        /// Created but not opened in InitAndLock; it is the connection for session transactions and
        /// BeginTransaction, while the factories read through the reader connection.
        /// </summary>
        private DbConnection _dbConnection;
        /// <summary>
        /// Holds the last transaction made by BeginTransaction, or null.
        /// </summary>
        private DataTransaction _dataTransactionTest;
        private DbConnection _readerConnection;
        private ISqlCeDatabase _database;
        private DbSessionDataFactory _sessionDataFactory;
        private DbSessionFactory _sessionFactory;
        /// <summary>
        /// Created once per provider; each InitAndLock call locks it and hands back the object that
        /// releases it.
        /// </summary>
        private readonly LockContext _lockContext;

        /// <summary>
        ///     Initializes a new instance of the <see cref="PatientProvider" /> class.
        /// </summary>
        /// <param name="databaseConfiguration">The database configuration.</param>
        /// <param name="transactionConfiguration">The transaction configuration</param>
        /// <param name="domainPatientFactory"></param>
        /// <param name="domainSessionFactory"></param>
        /// <param name="sessionSerializationService"></param>
        /// <param name="logService">The log service.</param>
        public PatientProvider(IDatabaseConfiguration databaseConfiguration,
                               TransactionConfiguration transactionConfiguration, IPatientFactory domainPatientFactory,
                               ISessionFactory domainSessionFactory,
                               ISessionSerializationService sessionSerializationService,
                               [LogServiceName] ILogService logService)
        {
            Guard.ArgumentNotNull(databaseConfiguration, "databaseConfiguration");
            Guard.ArgumentNotNull(logService, "logService");
            Guard.ArgumentNotNull(transactionConfiguration, "transactionConfiguration");
            Guard.ArgumentNotNull(sessionSerializationService, "sessionSerializationService");
            _databaseConfiguration = databaseConfiguration;
            _logService = logService;
            _transactionConfiguration = transactionConfiguration;
            _domainPatientFactory = domainPatientFactory;
            _domainSessionFactory = domainSessionFactory;
            _sessionSerializationService = sessionSerializationService;
            _lockContext = new LockContext();
        }

        /// <summary>
        ///     Finds all with server id.
        /// </summary>
        /// <returns></returns>
        IEnumerable<IPatient> IPatientRepository.FindAll()
        {
            IEnumerable<IPatient> patients;
            // The list is read while the lock is held and returned after the lock is released.
            using (InitAndLock())
            {
                patients = _patientFactory.GetDbPatientInfoList();
            }
            return patients;
        }

        void IPatientRepository.Save(IPatient patient)
        {
            Guard.ArgumentNotNull(patient, "patient");
            using (InitAndLock())
            {
                _patientFactory.SavePatient(patient);
            }
        }

        IPatient IPatientRepository.Find(int patientId)
        {
            using (InitAndLock())
            {
                return _patientFactory.GetDbPatientInfo(patientId);
            }
        }

        void IPatientRepository.Delete(IPatient patient)
        {
            Guard.ArgumentNotNull(patient, "patient");
            using (InitAndLock())
            {
               // Only the patient's Id is passed on, and the row with that id is deleted.
               _patientFactory.DeleteObject(patient.Id);
            }
        }

        IEnumerable<ISessionEnvelope> ISessionRepository.FindAll(int patientId)
        {
            IEnumerable<ISessionEnvelope> sessions;
            using (InitAndLock())
            {
                sessions = _sessionFactory.GetDbSessionInfoList(patientId); 
            }

            return sessions;
        }

        void ISessionRepository.Save(ISessionEnvelope sessionEnvelope, int patientId)
        {
            Guard.ArgumentNotNull(sessionEnvelope, "sessionEnvelope");
            using (InitAndLock())
            {
                // One transaction over the writer connection spans all three DB factories, so the
                // envelope row and the data row are committed or rolled back together.
                using (var dataTransactionTest = DataTransaction.CreateTransaction(_dbConnection, _patientFactory, _sessionFactory, _sessionDataFactory))
                {
                    try
                    {
                        DoSaveSession(sessionEnvelope, patientId);
                        dataTransactionTest.Commit();
                    }
                    catch
                    {
                        // A failed save is rolled back and the original exception is rethrown to
                        // the caller.
                        dataTransactionTest.Rollback();
                        throw;
                    }
                }
            }
        }
        /// <summary>
        /// Adds nothing to Save; it forwards the call through the interface, so it uses the same
        /// lock and transaction.
        /// </summary>
        void ISessionRepository.FinalSave(ISessionEnvelope sessionEnvelope, int patientId)
        {
            (this as ISessionRepository).Save(sessionEnvelope, patientId);
        }

        void ISessionRepository.Delete(ISessionEnvelope sessionEnvelope)
        {
            Guard.ArgumentNotNull(sessionEnvelope, "sessionEnvelope");
            using (InitAndLock())
            {
                using (var dataTransactionTest = DataTransaction.CreateTransaction(_dbConnection, _patientFactory, _sessionFactory, _sessionDataFactory))
                {
                    try
                    {
                        // Only the session row is deleted, by id, using the same
                        // commit-or-rollback pattern as Save.
                        _sessionFactory.DeleteObject(sessionEnvelope.Id);
                        dataTransactionTest.Commit();
                    }
                    catch
                    {
                        dataTransactionTest.Rollback();
                        throw;
                    }
                }
            }
        }

        ISession ISessionRepository.Find(int sessionEnvelopeId)
        {
            using (InitAndLock())
            {
                // A missing data row and empty stored bytes both come back as null here.
                var session = DoGetSession(sessionEnvelopeId);
                if (session == null)
                {
                    // Null is turned into an exception, so callers never receive a null session.
                    throw new ArgumentException(Norlebex.Core.Format.Invariant("Loading the SessionData for the session id ({0}) failed.", sessionEnvelopeId));
                }

                return session;
            }
        }

        /// <summary>
        ///     Begins the transaction.
        /// </summary>
        /// <returns></returns>
        public DataTransaction BeginTransaction()
        {
            using (InitAndLock())
            {
                // Cleared first so that a call with transactions switched off does not leave an
                // earlier transaction in the field.
                _dataTransactionTest = null;
                if (_transactionConfiguration.IsTransactionSupported)
                {
                    // Unlike session saves, this transaction covers only the patient factory.
                    _dataTransactionTest = DataTransaction.CreateTransaction(_dbConnection, _patientFactory);
                }
                return _dataTransactionTest;
            }
        }

        /// <summary>
        ///     Clears the database.
        /// </summary>
        public void ClearDatabase()
        {
            using (InitAndLock())
            {
               // Runs a delete on the Patient table through the patient factory.
               _patientFactory.ExecuteQuery("DELETE Patient");
            }
        }

        private IDisposable InitAndLock()
        {
            // The lock is taken before _dbConnection is checked, so the check and the
            // initialization below both run while it is held.
            var lockObject = _lockContext.Lock();
            // A non-null _dbConnection marks the provider as initialized, and later calls go
            // straight to returning the lock.
            if (_dbConnection == null)
            {
                try
                {
                    _logService.Info("Initialize PhonemeTest Patient Provider");

                    _database = DatabaseFactory.CreateSqlCeDatabase(_databaseConfiguration.ConnectionString);
                    _dbConnection = _database.CreateConnection();
                    _readerConnection = _database.CreateConnection();
                    // Only the reader connection is opened here; the version check and all three
                    // factories share it.
                    _readerConnection.Open();
                    using (var dbVersionFactory = new DbVersionFactory(_database, _readerConnection))
                    {
                        // The schema is checked and updated before any factory is built, so the
                        // factories work against the current schema version.
                        dbVersionFactory.CheckAndUpdateSchemaVersion();
                    }

                    _patientFactory = new DbPatientFactory(_database, _readerConnection,
                                                           _domainPatientFactory);
                    _sessionFactory = new DbSessionFactory(_database, _readerConnection,
                                                           _domainSessionFactory);
                    _sessionDataFactory = new DbSessionDataFactory(_database, _readerConnection);
                }
                catch
                {
                    // On failed initialization the lock is released before rethrowing. The
                    // connection field is cleared, so the next call tries to initialize again.
                    _dbConnection = null;
                    lockObject.Dispose();
                    throw;
                }
            }
            // The caller owns the returned object and must dispose it, normally through using, to
            // release the lock.
            return lockObject;
        }

        private void DoSaveSession(ISessionEnvelope sessionEnvelope, int patientId)
        {
            byte[] data;
            using (var ms = new MemoryStream())
            {
                // Serialization happens before any row is written, so a serializer error aborts
                // the save before the database is touched.
                _sessionSerializationService.Serialize(sessionEnvelope.Session, ms);
                data = ms.AsByteArray();
            }

            // The envelope is saved first because its returned id is written back to the envelope
            // and keys the data row; for example, a session saved with id 12 has its bytes stored
            // under 12.
            sessionEnvelope.Id = _sessionFactory.SaveSession(patientId, sessionEnvelope);
            DoSaveSessionData(sessionEnvelope.Id, data);
        }

        private void DoSaveSessionData(int sessionId, byte[] data)
        {
            // When data is null, no data row is written.
            if (data != null)
            {
                _sessionDataFactory.SaveSessionData(sessionId, data);
            }
        }

        private ISession DoGetSession(int sessionId)
        {
            DbDataObject dataObject = _sessionDataFactory.GetDataObject(sessionId);
            if (dataObject != null)
            {
                return DeserializeSession(dataObject.Data);
            }
            return null;
        }

        private ISession DeserializeSession(byte[] sessionData)
        {
            // Null or zero-length data returns null, which Find reports as a failed load.
            if (sessionData != null && sessionData.Length > 0)
            {
                using (InitAndLock())
                {
                    return _sessionSerializationService.Deserialize(new MemoryStream(sessionData));
                }
            }
            return null;
        }

        /// <summary>
        ///  Occurs when the fittings change; never raised.
        /// </summary>
        public event EventHandler Changed
        {
            // Handlers passed to add and remove are ignored, so subscribing keeps no reference to
            // the subscriber.
            add { }
            remove { }
        }

        /// <summary>
        ///     Can fittings get provided.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if [can provide fittings]; otherwise, <c>false</c>.
        /// </returns>
        public bool CanProvideFittings()
        {
            // Fittings are never provided, and the matching FindAll returns an empty array.
            return false;
        }

        /// <summary>
        ///     Finds all.
        /// </summary>
        /// <param name="patientId">The patient id.</param>
        /// <returns></returns>
        public IEnumerable<IFittingGroup> FindAll(int patientId)
        {
            return new IFittingGroup[0];
        }

        /// <summary>
        ///     Can audiograms get provided.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if [can provide audiograms]; otherwise, <c>false</c>.
        /// </returns>
        public bool CanProvideAudiograms()
        {
            // Audiograms are never provided, and the matching FindAll returns an empty array.
            return false;
        }

        /// <summary>
        ///     Finds all.
        /// </summary>
        /// <param name="patientId">The patient id.</param>
        /// <returns></returns>
        IEnumerable<IAudiogramGroup> IAudiogramRepository.FindAll(int patientId)
        {
            return new IAudiogramGroup[0];
        }
    }
}
