namespace Norlebex.Core.Presentation.Windows {
    using System;
    using System.Windows;
    using System.Windows.Interop;
    using Win32;
    using Norlebex.Core.Threading;

    /// <summary>Convenience helpers for <see cref="Window"/>.</summary>
    public static class ParentWindowInteropHelper {
        /// <summary>Gets the topmost window in the parent chain of <paramref name="window"/>.</summary>
        public static IntPtr GetTopmostParentWindow(IntPtr window) {
            // Walks up through GetParent while the window has WS_CHILD, so the result is the first
            // window that is not a child. A zero handle ends the walk and is returned.
            var hwndOwnerParentWindow = window;
            while (hwndOwnerParentWindow != IntPtr.Zero) {
                var windowStyle = UnsafeNativeMethods.GetWindowLong(hwndOwnerParentWindow, SafeNativeMethods.GWL_STYLE);
                if ((windowStyle & unchecked((int) SafeNativeMethods.WS_CHILD)) != SafeNativeMethods.WS_CHILD) {
                    break;
                }
                hwndOwnerParentWindow = SafeNativeMethods.GetParent(hwndOwnerParentWindow);        
            }
            return hwndOwnerParentWindow;
        }

        
        /// <summary>Disables the windows that own <paramref name="window"/>.</summary>
        /// <param name="window">The window whose owners are disabled.</param>
        /// <returns>An object that re-enables the disabled windows when it is disposed.</returns>
        public static IDisposable EnsureOwnerDisabled(Window window) {
            // Disables the owner's top-level window through Win32 and, when there is one, also the
            // WPF owner window. Disposing the result re-enables only what this call disabled.
            Guard.ArgumentNotNull(window, "window");
            var disposer = new MultiDisposer();
            var owner = new WindowInteropHelper(window).Owner;
            if (owner != IntPtr.Zero) {
                var parentOfOwner = GetTopmostParentWindow(owner);
                // EnableWindow returns false when the window was enabled before, so re-enabling is
                // registered only in that case; an owner that was already disabled stays disabled.
                var ok = UnsafeNativeMethods.EnableWindowNoThrow(parentOfOwner, false);
                if (!ok) {
                    disposer.Add(new DelegateDisposable(() => UnsafeNativeMethods.EnableWindowNoThrow(parentOfOwner, true)));
                }
            }
            var ownerWindow = window.Owner;
            if (ownerWindow != null) {
                disposer.Add(ModalWindowHelper.EnsureWindowModalDisabled(ownerWindow));
            }

            return disposer;
        }
    }
}
