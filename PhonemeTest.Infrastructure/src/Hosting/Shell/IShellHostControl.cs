/*
 * Extends the shell host with a Host call. It takes the shell element, a WPF render mode and an
 * optional callback that receives a Window.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure.Hosting.Shell;

namespace Norlebex.PhonemeTest.Infrastructure.Hosting.Shell
{
    public interface IShellHostControl : IShellHost
    {
        void Host(
            UIElement shell,
            RenderMode renderMode,
            Action<Window> hostingWindowCreatedCallback = null);
    }
}
