/*
 * Names the four button sets a dialog window can show.
 */
namespace Norlebex.PhonemeTest.UserInterface.Window
{
    public enum DialogWindowButton
    {
        Ok,
        Close,
        OkCancel,
        YesNo
    }
}
