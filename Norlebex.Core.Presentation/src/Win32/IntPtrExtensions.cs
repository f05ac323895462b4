namespace Norlebex.Core.Presentation.Win32
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Externals for IntPtr
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Reviewed. Suppression is OK here.")]
    public static class IntPtrExtensions
    {
        /// <summary>
        /// Sends a message to a window.
        /// </summary>
        /// <param name="hWnd">Handle of the window.</param>
        /// <param name="msg">Message</param>
        /// <param name="wParam">Additional information</param>
        /// <param name="lParam">Additional information</param>
        /// <returns>Result of the message</returns>
        [DllImport("User32", SetLastError = true)]
        public static extern IntPtr SendMessage(this IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Mimics the specified message. 
        /// </summary>
        /// <param name="hWnd">Relevant window.</param>
        /// <param name="msg">Message</param>
        /// <param name="wParam">Additional information</param>
        /// <param name="lParam">Additional information</param>
        /// <returns>True if message has been processed.</returns>
        [DllImport("User32", SetLastError = true)]
        public static extern bool PostMessage(this IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
    }
}
