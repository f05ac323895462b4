namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    using System;
    using Norlebex.PhonemeTest.ApplicationServices.RemoteInterface;

    public interface IApplicationStateDispatcherHelper
    {
        /// <param name="info">
        /// Not sooon decided param of this method. In future method should get more         
        /// info about connected tablet, but currently we use it to get and set info about
        /// connected tablet
        /// </param>
        ApplicationState GetApplicationState(string info);

        /// <summary>
        /// Raised when the application state service reports updated settings.
        /// </summary>
        event EventHandler ApplicationStateChanged;

        /// <summary>
        /// true marks a remote client as connected; false marks that none remain.
        /// </summary>
        void UpdateConnectionToTabletState(bool isConnected);
    }
}
