/*
 * Library-neutral icon choice for action messages, later mapped to Windows Forms icons.
 */
namespace Norlebex.Installation.Actions.Common
{
    public enum MessageIconType
    {
        None = 0,
        Warning = 1,
        Information = 2,
        Error = 3,
    }
}
