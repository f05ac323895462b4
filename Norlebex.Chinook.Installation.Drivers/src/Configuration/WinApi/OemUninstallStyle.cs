namespace Norlebex.Chinook.Installation.Drivers.Configuration.WinApi
{
    /// <summary>
    /// Flags of SetupUninstallOEMInf (setupapi.h).
    /// </summary>
    public enum OemUninstallStyle
    {
        None = 0,
        SUOI_FORCEDELETE = 1
    }
}
