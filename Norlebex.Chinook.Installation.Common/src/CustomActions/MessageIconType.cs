/*
 * Icon choice for ISession.ShowMessage that does not depend on Windows Forms types.
 */
namespace Norlebex.Chinook.Installation.Common.CustomActions
{
    public enum MessageIconType
    {
        None,
        Warning,
        Information,
        Error
    }
}
