namespace Norlebex.PhonemeTest.RemoteInterface.Infrastructure
{
    /// <summary>
    /// The web server that serves the second screen; started by the application's bootstrapper.
    /// </summary>
    public interface IRemoteInterfaceHost
    {
        void Start();
    }
}
