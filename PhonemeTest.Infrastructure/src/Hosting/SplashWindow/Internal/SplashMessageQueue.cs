/*
 * Passes splash status from any thread to a single consuming thread. Only the newest message is
 * kept: a message enqueued before the previous one was taken replaces it. After RequestClose, new
 * messages are dropped and every waiting or later TryGetNextMessageToSend returns false.
 */
namespace Norlebex.PhonemeTest.Infrastructure.Hosting.SplashWindow.Internal
{
    public sealed class Message
    {
        internal Message(string statusText, int percentage)
        {
            StatusText = statusText;
            Percentage = percentage;
        }

        public string StatusText { get; private set; }
        public int Percentage { get; private set; }
    }

    public sealed class SplashMessageQueue
    {
        private readonly object _lockObject = new object();

        private Message _newestMessage;
        private bool _closeAndFinishRequested;

        public void RequestClose()
        {
            lock (_lockObject)
            {
                _closeAndFinishRequested = true;
                // PulseAll wakes a consumer blocked in TryGetNextMessageToSend so that it sees the
                // close flag.
                System.Threading.Monitor.PulseAll(_lockObject);
            }
        }

        public void EnqueueMessage(string statusText, int percentage)
        {
            lock (_lockObject)
            {
                if (_closeAndFinishRequested)
                {
                    return;
                }

                // Overwrites any message not yet taken: if 10% and then 20% are enqueued before a
                // read, the consumer receives one message with 20%.
                _newestMessage = new Message(statusText, percentage);
                System.Threading.Monitor.PulseAll(_lockObject);
            }
        }

        public bool TryGetNextMessageToSend(out Message messageToSend)
        {
            lock (_lockObject)
            {
                // Close is checked before any pending message, so a message still untaken when
                // close is requested is never returned; Wait releases the lock until a pulse, and
                // the loop rechecks both conditions after waking.
                do
                {
                    if (_closeAndFinishRequested)
                    {
                        messageToSend = null;
                        return false;
                    }
                    if (_newestMessage == null)
                    {
                        System.Threading.Monitor.Wait(_lockObject);
                    }
                } while (_newestMessage == null);

                messageToSend = _newestMessage;
                _newestMessage = null;
                return true;
            }
        }
    }
}
