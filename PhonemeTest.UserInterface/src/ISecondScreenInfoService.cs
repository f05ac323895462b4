/*
 * Exposes second-screen state and lets callers replace the content it displays.
 */
using System.Windows;

namespace Norlebex.PhonemeTest.UserInterface
{
    public interface ISecondScreenInfoService
    {
        ISecondScreenInfo Info { get; }
        void UpdateSecondScreenContent(UIElement uiElement);
    }
}
