using System.Collections.Generic;
using Norlebex.NoahIntegration.Module;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah
{
    public partial class NoahSessionRepository
    {
        /// <summary>
        /// The phoneme-test actions in all sessions of the current patient.
        /// </summary>
        private IEnumerable<INoahAction> AllPhonemeTestActions()
        {
            return _moduleSever.CurrentPatient.Sessions.ActionQuery()
                .DataTypeCodes(PhonemeTestAction.PhonemeTestNoahActionCode)
                .Where(action => action.IsPhonemeTestAction());
        }
    }
}
