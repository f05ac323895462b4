/*
 * Bootstrapper stages in declaration order, from NotStarted to ShellHosted; an unset value is
 * NotStarted.
 */
namespace Norlebex.PhonemeTest.Infrastructure.Hosting
{
    public enum BootstrapperStage
    {
        NotStarted,
        CreateShellContainer,
        CreateApplication,
        CreateShell,
        InitializeApplication,
        ShellBootstrapped,
        ShellHosted,
    }
}
