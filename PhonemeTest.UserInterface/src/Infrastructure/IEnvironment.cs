namespace Norlebex.PhonemeTest.UserInterface.Infrastructure
{
    /// <summary>
    /// The application and host data the user interface reads.
    /// </summary>
    public interface IEnvironment
    {
        bool IsRunningInNoah { get; }

        bool IsInternalInstallation { get; }

        string ApplicationName { get; }

        string ApplicationVersionShort { get; }

        string ApplicationVersion { get; }

        string ApplicationHelpDirectory { get; }
    }
}
