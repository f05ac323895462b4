/*
 * View model with no state, used as the data context passed to EmptyView.
 */
namespace Norlebex.PhonemeTest.UserInterface.Empty
{
    public class EmptyViewModel
    {
    }
}
