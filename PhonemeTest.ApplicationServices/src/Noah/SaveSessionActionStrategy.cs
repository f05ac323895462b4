/*
 * Stores a test session as an action in the current session of the hosting module.
 * SaveSessionAction looks the action up by the envelope's Id. Only when none is found does it
 * create one, using the current time as its group, link it to the fitting and audiogram actions it
 * can find, and write the new action's Id back into the envelope. Each save then rewrites both
 * data blocks of the action from the envelope's session. DeleteSessionAction uses the same Id
 * lookup, so it only acts once a save has set that Id.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using Norlebex.Core;
using Norlebex.Core.Presentation.Localization;
using Norlebex.NoahIntegration.Module;
using Norlebex.PhonemeTest.ApplicationServices.Noah.PublicDataFormat;
using Norlebex.PhonemeTest.Domain.Audiogram;
using Norlebex.PhonemeTest.Domain.Fitting;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah
{
    public class SaveSessionActionStrategy : ISaveSessionActionStrategy
    {
        /// <summary>
        /// Translation key for the text that is set as each new action's Description.
        /// </summary>
        private const string SessionActionDescriptionKey = "PhonemeTest.ApplicationServices.Noah.SessionActionDescription";

        private readonly INoahModuleSever _moduleSever;
        private readonly INoahFactory _noahFactory;
        private readonly ISessionSerializationService _sessionSerializationService;
        private readonly IPublicDataSerializationService _publicDataSerializationService;
        private readonly ITranslationManager _translationProvider;

        public SaveSessionActionStrategy([NotNull] INoahModuleSever moduleSever, [NotNull] INoahFactory noahFactory, 
                                         [NotNull] ISessionSerializationService sessionSerializationService, [NotNull] IPublicDataSerializationService publicDataSerializationService,
                                         [NotNull] ITranslationManager translationManager)
        {
            _moduleSever = Guard.ArgumentNotNull(moduleSever, "moduleSever");
            _noahFactory = Guard.ArgumentNotNull(noahFactory, "noahFactory");
            _sessionSerializationService = Guard.ArgumentNotNull(sessionSerializationService, "sessionSerializationService");
            _publicDataSerializationService = Guard.ArgumentNotNull(publicDataSerializationService, "publicDataSerializationService");
            _translationProvider = Guard.ArgumentNotNull(translationManager, "translationManager");
        }

        /// <summary>
        /// Returns the action that was written. A second call with the same envelope finds the
        /// action by Id and overwrites its data instead of adding another action.
        /// </summary>
        public INoahAction SaveSessionAction(ISessionEnvelope sessionEnvelope, bool isFinalSave)
        {
            var sessionAction = FindSessionActionInCurrentSession(sessionEnvelope.Id);
            if (sessionAction == null)
            {
                // DateTime.Now becomes the action's group value, which DeleteSessionAction later
                // uses to find the actions that belong together.
                sessionAction = CreateNewSessionAction(sessionEnvelope, DateTime.Now);
            }

            SaveSessionAction(sessionEnvelope, sessionAction, isFinalSave);
            return sessionAction;
        }

        public void DeleteSessionAction(ISessionEnvelope sessionEnvelope)
        {
            var sessionAction = FindSessionActionInCurrentSession(sessionEnvelope.Id);

            if (sessionAction == null)
            {
                // No action exists for this envelope, for example because it was never saved, so
                // there is nothing to remove.
                return;
            }

            var noahGroup = sessionAction.ActionGroup;
            _moduleSever.CurrentSession.Actions.RemoveAction(sessionAction);

            // The group is read before the removal above. The matching actions are copied with
            // ToArray so the loop walks a fixed list while actions are being removed.
            var actionsToRemove = sessionAction.Parent.Where(action => action.ActionGroup == noahGroup).ToArray();
            foreach (var action in actionsToRemove)
            {
                _moduleSever.CurrentSession.Actions.RemoveAction(action);
            }
        }

        [NotNull]
        private INoahAction CreateNewSessionAction([NotNull] ISessionEnvelope sessionEnvelope, DateTime noahGroup)
        {
            var action = _noahFactory.CreateAction(PhonemeTestAction.PhonemeTestNoahActionCode, PhonemeTestAction.PhonemeTestNoahActionFormat, PhonemeTestAction.PhonemeTestNoahActionFormatExt, noahGroup);
            action.Description = GetSessionActionDescription();

            if (sessionEnvelope.FittingGroup != null)
            {
                foreach (IFitting fitting in sessionEnvelope.FittingGroup.Fittings)
                {
                    // GetAction returns null when the fitting has no action in the searched scope,
                    // and such fittings are simply not referenced.
                    var fittingAction = GetAction(fitting.Id);

                    if (fittingAction != null)
                    {
                        action.AddReferencedAction(fittingAction);
                    }
                }
            }

            if (sessionEnvelope.AudiogramGroup != null)
            {
                var audiogramAction = GetAction(sessionEnvelope.AudiogramGroup.Audiogram.Id);

                if (audiogramAction != null)
                {
                    action.AddReferencedAction(audiogramAction);
                }
            }

            _moduleSever.CurrentSession.Actions.AddAction(action);
            // Writing the action's Id back into the envelope is what lets later saves and
            // DeleteSessionAction find this action again.
            sessionEnvelope.Id = action.Id;

            return action;
        }

        private void SaveSessionAction([NotNull] ISessionEnvelope sessionEnvelope, [NotNull] INoahAction noahAction, bool isFinalSave)
        {
            // Only the public block receives isFinalSave. The private block always gets the full
            // session serialization.
            noahAction.WritePublicData(stream => _publicDataSerializationService.Serialize(sessionEnvelope.Session, stream, isFinalSave));
            noahAction.WritePrivateData(stream => _sessionSerializationService.Serialize(sessionEnvelope.Session, stream));
        }

        [CanBeNull]
        private INoahAction FindSessionActionInCurrentSession(int id)
        {
            return _moduleSever.CurrentSession.Actions.FirstOrDefault(a => a.Id == id);
        }

        [CanBeNull]
        private INoahAction GetAction(int id)
        {
            // Without a current patient, only the current session is searched. With one, actions
            // across all of the patient's sessions are queried, so references can point into
            // earlier sessions.
            return _moduleSever.CurrentPatient == null ? _moduleSever.CurrentSession.Actions.FirstOrDefault(action => action.Id == id) :
                                                         _moduleSever.CurrentPatient.Sessions.ActionQuery().Where(action => action.Id == id).FirstOrDefault();
        }

        [NotNull]
        private string GetSessionActionDescription()
        {
            return _translationProvider.Translate(SessionActionDescriptionKey);
        }
    }
}
