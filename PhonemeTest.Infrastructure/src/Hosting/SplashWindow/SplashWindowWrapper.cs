/*
 * Drives a native splash window by handle, sending WM_COPYDATA commands for status text, progress
 * and close. Callers only enqueue into a SplashMessageQueue. A dedicated thread started in the
 * constructor takes the newest message and sends its text and progress. When close is requested,
 * that thread sends the close command and exits. Dispose requests close and waits for the thread,
 * so the close command has been attempted by the time Dispose returns.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Norlebex.Core;
using Norlebex.Core.Presentation.Win32;
using Norlebex.Core.Threading;
using Norlebex.PhonemeTest.Infrastructure.Hosting.SplashWindow.Internal;
using Norlebex.PhonemeTest.Infrastructure.Win32;

namespace Norlebex.PhonemeTest.Infrastructure.Hosting.SplashWindow
{
    public sealed class SplashWindowWrapper : ISplashWindow, IDisposable
    {
        private const int CloseCommand = WindowMessageId.WM_SPLASH_SCREEN_CLOSE_TOKEN;
        private const int SetTextCommand = WindowMessageId.WM_SPLASH_SCREEN_STATUS_TEXT_TOKEN;
        private const int SetProgressCommand = WindowMessageId.WM_SPLASH_SCREEN_PROGRESS_TOKEN;

        private readonly IntPtr _splashHwnd;
        private readonly Thread _sendMessageThread;
        private readonly SplashMessageQueue _messageQueue = new SplashMessageQueue();

        public SplashWindowWrapper(IntPtr splashHwnd)
        {
            if (splashHwnd == IntPtr.Zero)
            {
                // A zero handle is rejected before the sending thread starts.
                throw new ArgumentException("Splash handle not initialized");
            }
            _splashHwnd = splashHwnd;
            _sendMessageThread = new Thread(SendMessages) {Name = "SplashWindowWrapper"};
            _sendMessageThread.Start();
        }

        public void DisplayStatusMessage(string statusText, int percentage)
        {
            _messageQueue.EnqueueMessage(statusText, percentage);
        }

        public void Close()
        {
            // Only records the close request; the sending thread sends the close command later,
            // and this call does not wait for it.
            _messageQueue.RequestClose();
        }

        private void SendCommand(int command)
        {
            // A close command carries no data: its length is 0 and its pointer is null.
            var data = new COPYDATASTRUCT(command, 0, IntPtr.Zero);
            IntPtr dataStructPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(data));
            try
            {
                Marshal.StructureToPtr(data, dataStructPtr, false);
                _splashHwnd.SendMessage(NativeMethods.WM_COPYDATA, IntPtr.Zero, dataStructPtr);
            }
            catch
            {
                // This isn't super important, ignore any exceptions if the splash is already closed.
            }
            finally
            {
                // The buffer is freed whether or not marshalling or sending threw.
                Marshal.FreeCoTaskMem(dataStructPtr);
            }
        }

        private void SendMessages()
        {
            while (true)
            {
                Message messageToSend;
                // Blocks until a message or a close request arrives; false means close was
                // requested.
                if (!_messageQueue.TryGetNextMessageToSend(out messageToSend))
                {
                    // The message loop has finished
                    SendCommand(CloseCommand);
                    return;
                }

                // A null text skips the text command, so a message can update only the progress.
                if (messageToSend.StatusText != null)
                {
                    // Byte count of the UTF-16 text plus its two-byte terminator: "Loading" has 7
                    // characters, giving (7 + 1) * 2 = 16.
                    int textLength = (messageToSend.StatusText.Length + 1) * 2;
                    IntPtr statusTextPtr = Marshal.StringToBSTR(messageToSend.StatusText);
                    // The disposer frees both the BSTR and the struct buffer once the send call
                    // returns or throws.
                    using (var multiDisposer = new MultiDisposer())
                    {
                        multiDisposer.Add(new DelegateDisposable(() => Marshal.FreeBSTR(statusTextPtr)));

                        // We don't want to serialize the text into memory as a struct
                        var copyData = new COPYDATASTRUCT(SetTextCommand, textLength, statusTextPtr);

                        IntPtr dataStructPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(COPYDATASTRUCT)));
                        multiDisposer.Add(new DelegateDisposable(() => Marshal.FreeCoTaskMem(dataStructPtr)));

                        Marshal.StructureToPtr(copyData, dataStructPtr, false);
                        _splashHwnd.SendMessage(NativeMethods.WM_COPYDATA, IntPtr.Zero, dataStructPtr);
                    }
                }

                // A negative percentage skips the progress command; any other value is passed in
                // the same slot that carries the text length for text commands.
                if (messageToSend.Percentage >= 0)
                {
                    using (var multiDisposer = new MultiDisposer())
                    {
                        var copyData = new COPYDATASTRUCT(SetProgressCommand, messageToSend.Percentage, IntPtr.Zero);

                        IntPtr dataStructPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof (COPYDATASTRUCT)));
                        multiDisposer.Add(new DelegateDisposable(() => Marshal.FreeCoTaskMem(dataStructPtr)));

                        Marshal.StructureToPtr(copyData, dataStructPtr, false);
                        _splashHwnd.SendMessage(NativeMethods.WM_COPYDATA, IntPtr.Zero, dataStructPtr);
                    }
                }
            }
        }

        public void Dispose()
        {
            // Finish thread:
            _messageQueue.RequestClose();
            // Join waits until the sending thread has handled the close request and returned.
            _sendMessageThread.Join();
        }
    }
}
