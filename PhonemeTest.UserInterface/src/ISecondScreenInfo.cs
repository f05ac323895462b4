/*
 * Describes whether a second screen exists, is enabled and is shown, with change notification.
 */
using System.ComponentModel;

namespace Norlebex.PhonemeTest.UserInterface
{
    public interface ISecondScreenInfo : INotifyPropertyChanged
    {
        bool HasSecondScreen { get; }
        bool EnableSecondScreen { set; get; }
        bool IsSecondScreenShown { set; get; }
    }
}
