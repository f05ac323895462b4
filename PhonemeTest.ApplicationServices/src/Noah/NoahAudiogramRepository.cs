/*
 * Supplies audiogram groups from the current Noah patient's sessions and relays the module
 * server's ActionNotify event as its own Changed event. FindAll queries actions of the audiogram
 * data type and groups them by their ActionGroup timestamp. Each group becomes an AudiogramGroup
 * holding the group key, the first action's user initials and an Audiogram built from the group's
 * first audiogram action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlebex.Core;
using Norlebex.NoahIntegration.Module;
using Norlebex.PhonemeTest.Domain.Audiogram;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah
{
    public class NoahAudiogramRepository : IAudiogramRepository
    {
        private readonly INoahModuleSever _moduleSever;

        private EventHandler _changed;

        public NoahAudiogramRepository(INoahModuleSever moduleSever)
        {
            _moduleSever = Guard.ArgumentNotNull(moduleSever, "moduleSever");
            // Every action notification, whatever its arguments, raises Changed for listeners of
            // this repository.
            _moduleSever.ActionNotify += ModuleSeverOnActionNotify;
        }

        public event EventHandler Changed
        {
            add
            {
                _changed += value;
            }
            remove
            {
                _changed -= value;
            }
        }

        public bool CanProvideAudiograms()
        {
            // Unconditional: this repository always reports that it can provide audiograms.
            return true;
        }

        /// <summary>
        /// The patientId is not used: the server scopes actions to the current patient.
        /// </summary>
        public IEnumerable<IAudiogramGroup> FindAll(int patientId)
        {
            return _moduleSever.CurrentPatient.Sessions.ActionQuery()
                .DataTypeCodes(NoahDataTypeCode.Audiogram).All()
                .GroupBy(action => action.ActionGroup).Select(CreateAudiogramGroup).ToArray();
        }

        private void ModuleSeverOnActionNotify(object sender, ActionNotifyEventArgs actionNotifyEventArgs)
        {
            _changed.Notify(this, EventArgs.Empty);
        }

        private AudiogramGroup CreateAudiogramGroup(IGrouping<DateTime, INoahAction> group)
        {
            var audiogramAction = group.FirstOrDefault(action => action.DataType.Code == NoahDataTypeCode.Audiogram);
            // GroupBy never yields empty groups, so First cannot throw here.
            var dummyAction = group.First();

            IAudiogram audiogram = CreateAudiogram(audiogramAction);

            return new AudiogramGroup(group.Key, GetUserInitials(dummyAction), audiogram);
        }

        private string GetUserInitials(INoahAction referenceAction)
        {
            return referenceAction.UserInitials;
        }

        private IAudiogram CreateAudiogram(INoahAction audiogramAction)
        {
            if (audiogramAction == null)
            {
                // A group without an audiogram action yields null.
                return null;
            }

            return new Audiogram(audiogramAction.Id, audiogramAction.Description);
        }
    }
}
