/*
 * Keeps a journal-entry action in the module server's current session in step with a measurement
 * session's notes. The notes action is the one that shares the session action's ActionGroup and
 * has the JournalEntry data type. Empty notes remove it; otherwise it is created if absent and
 * then overwritten with the entry's description and body.
 */
using System;
using System.Linq;

using Norlebex.Core;
using Norlebex.NoahIntegration.Module;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah
{
    public class SaveNotesActionStrategy : ISaveNotesActionStrategy
    {
        private readonly INoahJournalEntryFactory _noahJournalEntryFactory;

        private readonly INoahModuleSever _moduleSever;

        private readonly INoahFactory _noahFactory;

        public SaveNotesActionStrategy(INoahJournalEntryFactory noahJournalEntryFactory, INoahModuleSever moduleSever, INoahFactory noahFactory)
        {
            _noahJournalEntryFactory = Guard.ArgumentNotNull(noahJournalEntryFactory, "noahJournalEntryFactory");
            _moduleSever = Guard.ArgumentNotNull(moduleSever, "moduleSever");
            _noahFactory = Guard.ArgumentNotNull(noahFactory, "noahFactory");
        }

        public void SaveNotesAction(ISessionEnvelope sessionEnvelope, INoahAction sessionAction)
        {
            var notesAction = FindNotesActionOfSessionAction(sessionAction);

            // Null or empty Settings text means there are no notes: an existing notes action is
            // removed, and nothing happens if there is none.
            if (string.IsNullOrEmpty(sessionEnvelope.Session.TestConditions.Settings))
            {
                if (notesAction == null)
                {
                    return;
                }

                _moduleSever.CurrentSession.Actions.RemoveAction(notesAction);
                return;
            }

            var journalEntry = _noahJournalEntryFactory.Create(sessionEnvelope.Session.TestConditions.Settings);

            if (notesAction == null)
            {
                // The new action is placed in the same ActionGroup as the session action, which is
                // what lets FindNotesActionOfSessionAction find it on the next save.
                notesAction = CreateNewNotesAction(journalEntry, sessionAction.ActionGroup);
            }

            SaveNotesAction(journalEntry, notesAction);
        }

        private INoahAction CreateNewNotesAction(INoahJournalEntry journalEntry, DateTime noahGroup)
        {
            var notesAction = _noahFactory.CreateAction(NoahDataTypeCode.JournalEntry, journalEntry.Format, journalEntry.FormatExt, noahGroup);
            notesAction.Description = journalEntry.Description;

            _moduleSever.CurrentSession.Actions.AddAction(notesAction);
            return notesAction;
        }

        /// <summary>
        /// Sets both fields on an existing or a new action, so both paths end in the same state
        /// even though a new action already has its Description.
        /// </summary>
        private void SaveNotesAction(INoahJournalEntry journalEntry, INoahAction notesAction)
        {
            notesAction.Description = journalEntry.Description;
            notesAction.PublicData = journalEntry.Body;
        }

        private INoahAction FindNotesActionOfSessionAction(INoahAction sessionAction)
        {
            // Because of FirstOrDefault, if several journal entries share the group, only the
            // first one is updated or removed.
            return _moduleSever.CurrentSession.Actions.FirstOrDefault(a => a.ActionGroup == sessionAction.ActionGroup && a.DataType.Code == NoahDataTypeCode.JournalEntry);
        }
    }
}
