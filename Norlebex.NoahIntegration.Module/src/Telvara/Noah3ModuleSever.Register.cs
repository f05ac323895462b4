using System;
using Interop.Telvara.ModuleServer;

namespace Norlebex.NoahIntegration.Module.Telvara
{
    public partial class Noah3ModuleSever
    {
        /// <summary>
        /// Connects this module to the Noah server, hooks the server's notifications and reads the
        /// module's own record and the action Noah launched it with (null when there is none). A
        /// server that fails to connect is released and the error passed on.
        /// </summary>
        private void Register()
        {
            _server = new ModuleServerClass();
            try
            {
                _server.Connect(_moduleId);
            }
            catch (Exception)
            {
                ReleaseInterfaces(_server);
                throw;
            }

            _server.ActionAddedID += OnActionAddedId;
            _server.ActionRemovedID += OnActionRemovedId;
            _server.ActionUpdatedID += OnActionUpdatedId;
            _server.ActionRestoredID += OnActionRestoredId;
            _server.SafeToClose += OnSafeToClose;

            _noahModule = new Noah3Module(_server.Module);
            if (_server.CurrentAction != null)
            {
                _currentAction = new Noah3Action(_server.CurrentAction);
            }
        }
    }
}
