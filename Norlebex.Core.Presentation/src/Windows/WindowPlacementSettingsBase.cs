/*
 * Saves and restores a WPF window's native placement as a Base64 string of the marshaled
 * WINDOWPLACEMENT bytes. Derived classes supply where the string is kept (WindowPlacement) and
 * whether saving and restoring are switched on (RestoreWindowPlacement); both public methods do
 * nothing when that switch is off. Restoring checks the byte length, resets length and flags, and
 * turns a saved minimized state into a normal one before applying it.
 */
namespace Norlebex.Core.Presentation.Windows {
    using System;
    using System.Windows;
    using System.Windows.Interop;
    using System.Runtime.InteropServices;

    public abstract class WindowPlacementSettingsBase : IWindowPlacementSettings {
        // Window state (from api enum WindowShowStyle):
        private const int SwShownormal = 1;
        private const int SwShowminimized = 2;

        /// <summary>
        /// Receives the FormatException failures from TrySetPlacement; it is required, since the
        /// constructor passes it through Guard.
        /// </summary>
        private readonly IErrorLogger _errorLogger;

        protected WindowPlacementSettingsBase(IErrorLogger errorLogger)
        {
            _errorLogger = Guard.ArgumentNotNull(errorLogger, "errorLogger");
        }

        /// <summary>
        /// Storage for the Base64 placement string; null means nothing was saved.
        /// </summary>
        protected abstract string WindowPlacement { get; set; }
        /// <summary>
        /// Switch that gates both SaveWindowPlacement and TryLoadWindowPlacement.
        /// </summary>
        protected abstract bool RestoreWindowPlacement { get; set; }

        /// <summary>
        /// Writes only when the switch is on and GetPlacement produced a string.
        /// </summary>
        public void SaveWindowPlacement(Window window) {
            if (IsSaveRestoreEnabled) {
                var placement = GetPlacement(window);
                if (placement != null) {
                    WindowPlacement = placement;
                }
            }
        }

        /// <summary>
        /// Returns false when the switch is off or nothing is stored; otherwise it returns the
        /// result of TrySetPlacement.
        /// </summary>
        public bool TryLoadWindowPlacement(Window window) {
            if (IsSaveRestoreEnabled) {
                var placement = WindowPlacement;
                if (placement != null) {
                    return TrySetPlacement(window, placement);
                }
            }
            return false;
        }

        private bool IsSaveRestoreEnabled
        {
            get { return RestoreWindowPlacement; }
        }

        /// <summary>
        /// Null or empty strings fail at once; a FormatException from Base64 decoding is logged and
        /// reported as false, while other exceptions propagate.
        /// </summary>
        private bool TrySetPlacement(Window window, string placementString) {
            if (string.IsNullOrEmpty(placementString)) {
                return false;
            }

            try {
                var byteArray = Convert.FromBase64String(placementString);
                var placement = new Win32.NativeMethods.WINDOWPLACEMENT();
                var length = Marshal.SizeOf(typeof(Win32.NativeMethods.WINDOWPLACEMENT));
                // Bytes are copied in only when their count equals the marshaled structure size;
                // length is then reset to that size, flags are cleared, and a minimized showCmd
                // (2) becomes normal (1) so the window does not reopen minimized.
                if (byteArray.Length == length) {
                    ByteArrayToStructure(byteArray, ref placement);
                    placement.length = length;
                    placement.flags = 0;
                    placement.showCmd = placement.showCmd == SwShowminimized ? SwShownormal : placement.showCmd;
                }

                // Uses the window's current native handle, so the window must already have one for
                // the placement to take effect.
                var hwnd = new WindowInteropHelper(window).Handle;

                Win32.UnsafeNativeMethods.SetWindowPlacement(hwnd, placement);
                return true;
            }
            catch (FormatException e) {
                _errorLogger.Error(@"WindowPlacementSettings.TrySetPlacement failed", e);
                return false;
            }
        }

        /// <summary>
        /// Reads the placement for the window's handle, marshals it to bytes and encodes them as
        /// Base64, so the result is never null.
        /// </summary>
        private static string GetPlacement(Window window) {
            Win32.NativeMethods.WINDOWPLACEMENT placement;
            Win32.SafeNativeMethods.GetWindowPlacement(new WindowInteropHelper(window).Handle, out placement);
            var byteArray = StructureToByteArray(placement);
            return Convert.ToBase64String(byteArray);
        }
        
        /// <summary>
        /// Copies the structure into unmanaged memory of its marshaled size, then from there into a
        /// managed array of the same length.
        /// </summary>
        private static Byte[] StructureToByteArray(Win32.NativeMethods.WINDOWPLACEMENT obj) {
            var length = Marshal.SizeOf(obj);
            var array = new Byte[length];                     // Managed byte array	
            var pointer = Marshal.AllocHGlobal(length);       // Native heap memory
            Marshal.StructureToPtr(obj, pointer, true);       // Copy structure to native memory
            Marshal.Copy(pointer, array, 0, length);          // Copy native memory to managed byte array
            Marshal.FreeHGlobal(pointer);                     // Free native memory
            return array;
        }

        /// <summary>
        /// Reverse of StructureToByteArray: the first marshaled-size bytes go into unmanaged memory
        /// and are read back as a WINDOWPLACEMENT that replaces obj.
        /// </summary>
        private static void ByteArrayToStructure(byte[] bytearray, ref Win32.NativeMethods.WINDOWPLACEMENT obj) {
            int length = Marshal.SizeOf(obj);	
            var pointer = Marshal.AllocHGlobal(length);	
            Marshal.Copy(bytearray, 0, pointer, length);	
            obj = (Win32.NativeMethods.WINDOWPLACEMENT)Marshal.PtrToStructure(pointer,obj.GetType());	
            Marshal.FreeHGlobal(pointer);	
        }

        /// <summary>
        /// Minimal logging sink required by the constructor; only FormatException failures during
        /// restore are reported to it.
        /// </summary>
        public interface IErrorLogger
        {
            void Error(string message, Exception e);
        }
    }
}
