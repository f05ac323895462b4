namespace Norlebex.PhonemeTest.RemoteInterface.Infrastructure
{
    /// <summary>
    /// Environment data the RemoteInterface needs from the application.
    /// </summary>
    public interface IEnvironment
    {
        /// <summary>
        /// Full path of the zip file that holds the browser client.
        /// </summary>
        string RemoteInterfaceClientArchive { get; }
    }
}
