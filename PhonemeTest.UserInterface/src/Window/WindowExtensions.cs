/*
 * Shows a WPF window modally without blocking the caller. ShowModal disables the other visible,
 * enabled windows of the current thread and the owner's top-level window, shows the window, pushes
 * a modal frame on ComponentDispatcher and returns an IDisposable that closes the window. Undo
 * actions are collected in a MultiDisposer and run in reverse order once the window starts
 * closing: windows are re-enabled, the previously active window is reactivated and the modal frame
 * is popped last. ModalWindowHelper keeps a count of open modal children on each owner as a
 * read-only attached property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Interop;
using Norlebex.Core;
using Norlebex.Core.Presentation.Win32;

namespace Norlebex.PhonemeTest.UserInterface.Window
{
    public static class WindowExtensions
    {
        /// <summary>
        /// Returns as soon as the window is shown; disposing the result calls Close, whose Closing
        /// handler runs the undo list. If setup throws, whatever was registered so far is undone
        /// and the exception is rethrown.
        /// </summary>
        public static IDisposable ShowModal(this System.Windows.Window window)
        {
            Guard.ArgumentNotNull(window, "window");

            // disposer holds what the caller disposes, which is closing the window;
            // onClosedDisposer holds what undoes the modal state when the window closes.
            MultiDisposer disposer = new MultiDisposer();
            MultiDisposer onClosedDisposer = new MultiDisposer();
            bool tryDisposeOnClosedDisposer = true;
            try
            {
                var currentThreadId = SafeNativeMethods.GetCurrentThreadId();
                // The snapshot is taken before the new window is shown, so the modal window itself
                // is not among the windows that get disabled.
                ThreadWindowList enabledAndVisibleThreadWindows = ThreadWindowList.GetVisibleEnabledWindows(currentThreadId);

                var activeWindow = UnsafeNativeMethods.GetActiveWindow();
                var owner = new WindowInteropHelper(window).Owner;
                // Activation is restored later only if the active window belongs to this thread or
                // to the owner's thread.
                if (IsActiveWindowOfSameThreadOrOwnerThread(activeWindow, currentThreadId, owner))
                {
                    onClosedDisposer.Add(new DelegateDisposable(() => 
                    {
                        // The handle may no longer exist when the window closes, so it is checked
                        // before reactivating.
                        if (UnsafeNativeMethods.IsWindow(new HandleRef(null, activeWindow)))
                        {
                            UnsafeNativeMethods.SetActiveWindow(activeWindow);
                        }
                    }));
                }

                var ownerActivator = EnsureOwnerDisabled(window);
                onClosedDisposer.Add(ownerActivator);

                // now we need to actually inciate owner disable
                enabledAndVisibleThreadWindows.EnableWindows(false);

                // Registered right after disabling, so exactly the windows captured in the
                // snapshot are re-enabled.
                onClosedDisposer.Add(new DelegateDisposable(() =>
                {
                    enabledAndVisibleThreadWindows.EnableWindows(true);
                }));

                if (SafeNativeMethods.GetCapture() != IntPtr.Zero)
                {
                    SafeNativeMethods.ReleaseCapture();
                }

                window.Show();

                // Cleanup is tied to Closing, so the undo list runs as soon as a close begins, and
                // the handler unsubscribes itself first.
                CancelEventHandler closing = null;
                closing = (s, e) =>
                {
                    window.Closing -= closing;
                    onClosedDisposer.Dispose();
                };
                window.Closing += closing;

                tryDisposeOnClosedDisposer = false; // this is needed cause window can throw and we either dispose in catch or let the Closing event handler to do the disposing;
                disposer.Add(new DelegateDisposable(window.Close));
                // The matching PopModal is inserted at index 0, so after the reverse-order dispose
                // it runs after every other undo action.
                ComponentDispatcher.PushModal();
                onClosedDisposer.Insert(0, new DelegateDisposable(ComponentDispatcher.PopModal));
            }
            catch // something is wrong. no choice but to rollback
            {
                // Disposing disposer closes the window if Close was already registered;
                // onClosedDisposer is disposed here only while the Closing handler is not yet
                // responsible for it.
                disposer.Dispose();
                if (tryDisposeOnClosedDisposer)
                {
                    onClosedDisposer.Dispose();
                }

                throw;
            }

            return disposer;
        }

        /// <summary>
        /// Tracks for each window how many modal children currently hold it, as a read-only
        /// attached int that defaults to 0.
        /// </summary>
        private static class ModalWindowHelper
        {
            private const int NoModalWindowsCount = 0;

            public static readonly DependencyPropertyKey ModalWindowsCountPropertyKey = DependencyProperty.RegisterAttachedReadOnly("ModalWindowsCount", typeof(int), typeof(ModalWindowHelper), new FrameworkPropertyMetadata(NoModalWindowsCount));
            public static readonly DependencyProperty ModalWindowsCountProperty = ModalWindowsCountPropertyKey.DependencyProperty;

            public static int GetModalWindowsCount(DependencyObject dp)
            {
                return (int)dp.GetValue(ModalWindowsCountProperty);
            }

            private static void SetModalWindowsCount(DependencyObject dp, int value)
            {
                dp.SetValue(ModalWindowsCountPropertyKey, value);
            }

            public static IDisposable EnsureWindowModalDisabled(System.Windows.Window window)
            {
                int count = GetModalWindowsCount(window);
                count++;
                SetModalWindowsCount(window, count);
                // The returned disposable undoes exactly this one increment.
                return new DelegateDisposable(() => { DecrementModalWindowsCount(window); });
            }

            private static void DecrementModalWindowsCount(System.Windows.Window window)
            {
                int count = GetModalWindowsCount(window);
                count--;
                // Clamped so that extra decrements never push the count below zero; 0 minus 1
                // stays 0.
                count = Math.Max(0, count);
                SetModalWindowsCount(window, count);
            }
        }

        /// <summary>
        /// Collects undo actions for the owner side: the native owner's top-level ancestor is
        /// disabled, and the WPF Owner's modal count is incremented.
        /// </summary>
        private static IDisposable EnsureOwnerDisabled(System.Windows.Window window)
        {
            MultiDisposer activator = new MultiDisposer();

            // now we need ensure owner is disabled
            var handle = new WindowInteropHelper(window).Owner;
            if (handle != IntPtr.Zero)
            {
                var parentOfOwner = GetParentWindow(handle);
                bool success = UnsafeNativeMethods.EnableWindowNoThrow(parentOfOwner, false);
                if (!success)
                {
                    activator.Add(new DelegateDisposable(() =>
                    {
                        UnsafeNativeMethods.EnableWindowNoThrow(parentOfOwner, true);
                    }));
                }
            }

            var owner = window.Owner;
            if (owner != null)
            {
                activator.Add(ModalWindowHelper.EnsureWindowModalDisabled(owner));
            }

            return activator;
        }

        /// <summary>
        /// Walks up through parents while the window has the WS_CHILD style and returns the first
        /// window without it, or IntPtr.Zero if the chain ends first; a child control's handle
        /// therefore yields its containing top-level window.
        /// </summary>
        private static IntPtr GetParentWindow(IntPtr window)
        {
            var ownerCandidate = window;
            while (ownerCandidate != IntPtr.Zero)
            {
                const int GWL_STYLE = -16;
                const int WS_CHILD = 0x40000000;
                var style = UnsafeNativeMethods.GetWindowLong(ownerCandidate, GWL_STYLE);
                if ((style & WS_CHILD) != WS_CHILD)
                {
                    break;
                }

                ownerCandidate = SafeNativeMethods.GetParent(ownerCandidate);
            }

            return ownerCandidate;
        }

        /// <summary>
        /// True when an active window exists and runs on the current thread, or, if an owner handle
        /// is given, on the same thread as that owner.
        /// </summary>
        private static bool IsActiveWindowOfSameThreadOrOwnerThread(IntPtr activeWindow, int currentThreadId, IntPtr owner)
        {
            if (activeWindow == IntPtr.Zero)
            {
                return false;
            }

            var activeWindowThreadId = UnsafeNativeMethods.GetWindowThreadProcessId(new HandleRef(null, activeWindow));
            if (activeWindowThreadId == currentThreadId)
            {
                return true;
            }

            if (owner == IntPtr.Zero)
            {
                return false;
            }

            var ownerThreadId = UnsafeNativeMethods.GetWindowThreadProcessId(new HandleRef(null, owner));
            return activeWindowThreadId == ownerThreadId;
        }

        /// <summary>
        /// Snapshot of the visible, enabled windows of one thread, collected in the constructor
        /// through EnumThreadWindows, that can later be disabled or re-enabled as a group.
        /// </summary>
        private class ThreadWindowList
        {
            private readonly List<IntPtr> _windows = new List<IntPtr>();

            private ThreadWindowList(int threadId)
            {
                UnsafeNativeMethods.EnumThreadWindows(threadId, OnEnumThreadWindowsCallback, NativeMethods.NullHandleRef);
            }

            public static ThreadWindowList GetVisibleEnabledWindows(int threadId)
            {
                return new ThreadWindowList(threadId);
            }

            [SecurityCritical]
            public void EnableWindows(bool state)
            {
                foreach (var window in _windows)
                {
                    // Handles destroyed since the snapshot was taken are skipped.
                    if (UnsafeNativeMethods.IsWindow(new HandleRef(null, window)))
                    {
                        UnsafeNativeMethods.EnableWindowNoThrow(new HandleRef(null, window), state);
                    }
                }
            }
            
            private bool OnEnumThreadWindowsCallback(IntPtr hWnd, IntPtr lParam)
            {
                if (SafeNativeMethods.IsWindowVisible(new HandleRef(null, hWnd)) &&
                    SafeNativeMethods.IsWindowEnabled(new HandleRef(null, hWnd)))
                {
                    _windows.Add(hWnd);
                }

                // Returning true continues the enumeration across all of the thread's windows.
                return true;
            }
        }

        /// <summary>
        /// A list of disposables that are disposed in reverse order of position, so later setup
        /// steps are undone first. Entries are never removed, so disposing twice runs every action
        /// again.
        /// </summary>
        private sealed class MultiDisposer : List<IDisposable>, IDisposable
        {
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            public TItem Add<TItem>(TItem item) where TItem : IDisposable
            {
                base.Add(item);
                return item;
            }

            private void Dispose(bool disposing)
            {
                if (disposing)
                {
                    foreach (var item in Enumerable.Reverse(this))
                    {
                        item.Dispose();
                    }
                }
            }
        }
    }
}
