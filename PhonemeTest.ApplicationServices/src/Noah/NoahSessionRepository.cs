/*
 * Stores phoneme-test sessions as Noah actions and reads them back. FindAll and Find both work
 * over the actions from AllPhonemeTestActions. FindAll turns each action into a light envelope,
 * while Find deserialises one action's private data into a full session. Saving and deleting go
 * through the session action strategy, and after a save the notes strategy writes notes against
 * the action that save returned.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.NoahIntegration.Module;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah
{
    public partial class NoahSessionRepository : ISessionRepository
    {
        private readonly INoahModuleSever _moduleSever;
        private readonly ISessionSerializationService _sessionSerializationService;
        private readonly ISessionFactory _sessionFactory;
        private readonly ISaveNotesActionStrategy _saveNotesActionStrategy;
        private readonly ISaveSessionActionStrategy _saveSessionActionStrategy;
        private readonly ILogService _logService;

        public NoahSessionRepository(
            INoahModuleSever moduleSever,
            ISessionSerializationService sessionSerializationService,
            ISessionFactory sessionFactory,
            ISaveSessionActionStrategy saveSessionActionStrategy,
            ISaveNotesActionStrategy saveNotesActionStrategy,
            [LogServiceName] ILogService logService)
        {
            _moduleSever = Guard.ArgumentNotNull(moduleSever, "moduleSever");
            _sessionSerializationService = Guard.ArgumentNotNull(sessionSerializationService, "sessionSerializationService");
            _sessionFactory = Guard.ArgumentNotNull(sessionFactory, "sessionFactory");
            _saveSessionActionStrategy = Guard.ArgumentNotNull(saveSessionActionStrategy, "saveSessionActionStrategy");
            _saveNotesActionStrategy = Guard.ArgumentNotNull(saveNotesActionStrategy, "saveNotesActionStrategy");
            _logService = Guard.ArgumentNotNull(logService, "logService");
        }

        /// <summary>
        /// patientId appears only in the log message; the actions are not filtered by it.
        /// </summary>
        public IEnumerable<ISessionEnvelope> FindAll(int patientId)
        {
            _logService.DebugFormat("FindAll of patient {0}", patientId);
            return AllPhonemeTestActions()
                .Select(action =>
                {
                    var sessionEnvelope = _sessionFactory.CreateNewEnvelope();
                    // The envelope carries only the Noah action id and creation date. Session
                    // content is not loaded here; Find with the same id loads it.
                    sessionEnvelope.Id = action.Id;
                    sessionEnvelope.CreationDate = action.CreateDate;
                    return sessionEnvelope;
                }).ToArray();
        }

        /// <summary>
        /// Save and FinalSave differ only in the isFinalSave flag passed to the session strategy,
        /// and neither uses patientId.
        /// </summary>
        public void Save(ISessionEnvelope sessionEnvelope, int patientId)
        {
            _logService.DebugFormat("Save session {0}", sessionEnvelope.Id);
            SaveSession(sessionEnvelope, false);
        }

        public void FinalSave(ISessionEnvelope sessionEnvelope, int patientId)
        {
            _logService.DebugFormat("FinalSave session {0}", sessionEnvelope.Id);
            SaveSession(sessionEnvelope, true);
        }

        public void Delete(ISessionEnvelope sessionEnvelope)
        {
            _logService.DebugFormat("Delete session {0}", sessionEnvelope.Id);
            _saveSessionActionStrategy.DeleteSessionAction(sessionEnvelope);
        }

        public ISession Find(int sessionEnvelopeId)
        {
            _logService.DebugFormat("Find session {0}", sessionEnvelopeId);
            INoahAction noahAction = FindSessionAction(sessionEnvelopeId);

            if (noahAction == null)
            {
                return null;
            }
            return LoadAction(noahAction);
        }

        private void SaveSession(ISessionEnvelope sessionEnvelope, bool isFinalSave)
        {
            INoahAction noahAction = _saveSessionActionStrategy.SaveSessionAction(sessionEnvelope, isFinalSave);
            // A null action from the strategy means no notes are written; otherwise the notes are
            // saved against that action.
            if (noahAction != null)
            {
                _saveNotesActionStrategy.SaveNotesAction(sessionEnvelope, noahAction);
            }
        }

        private ISession LoadAction(INoahAction noahAction)
        {
            // An action without private data has nothing to deserialise. It is logged as corrupt
            // and Find returns null, the same result as an unknown id.
            if (noahAction.PrivateData == null || noahAction.PrivateData.Length == 0)
            {
                _logService.ErrorFormat("Corrupt PPT Noah Action, private data blob is null or empty (NoahAction.Id={0})", noahAction.Id);
                return null;
            }
            return _sessionSerializationService.Deserialize(new MemoryStream(noahAction.PrivateData));
        }

        private INoahAction FindSessionAction(int id)
        {
            // Linear search by id; an id that matches no action gives null.
            return AllPhonemeTestActions().FirstOrDefault(a => a.Id == id);
        }
    }
}
