/*
 * Holds the flag that tells whether the close procedure is running and raises PropertyChanged for
 * IsCloseProcedureRunning when Update changes it.
 */
using System.ComponentModel;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.ApplicationServices.General.Internal
{
    internal class ApplicationExitInfo : IApplicationExitInfo
    {
        private bool _isCloseProcedureRunning;

        public bool Update(bool isCloseProcedureRunning)
        {
            // The name string must match IsCloseProcedureRunning, or bindings on the property will
            // not refresh.
            return PropertyChanged.ChangeAndNotify(ref _isCloseProcedureRunning, isCloseProcedureRunning, this, "IsCloseProcedureRunning");
        }

        public bool IsCloseProcedureRunning
        {
            get { return _isCloseProcedureRunning; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
