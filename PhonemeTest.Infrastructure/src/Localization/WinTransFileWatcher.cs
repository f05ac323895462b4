/*
 * Watches a translation directory and makes the translation manager refresh on the dispatcher
 * thread when a translation file changes. FileSystemWatcher raises Changed on a worker thread,
 * often several times for one save. Each event tries to set a shared flag, and only the event that
 * flips it from 0 to 1 queues a dispatcher call. That call clears the flag and refreshes once, so
 * a burst of changes ends in a single ForceRefresh. Dispose stops and detaches the watcher and may
 * be called again safely.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using Norlebex.Core;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.Threading;
using Norlebex.PhonemeTest.Infrastructure.Internal;

namespace Norlebex.PhonemeTest.Infrastructure.Localization
{
    internal sealed class WinTransFileWatcher : ITranslationManagerResourceManager, IDisposable
    {
        private const int DispatchRecordedFlag = 1;
        private const int DispatchNotRecordedFlag = 0;

        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Holds 0 or 1 and is only read and written through Interlocked.Exchange, because watcher
        /// threads and the dispatcher thread both touch it.
        /// </summary>
        private int _dispatchRecorded;

        private FileSystemWatcher _fileSystemWatcher;

        public WinTransFileWatcher(ITranslationManager translationManager, DirectoryInfo winTransDirInfo,
                                   IDispatcher dispatcher)
        {
            TranslationManager = Guard.ArgumentNotNull(translationManager, "translationManager");
            _dispatcher = Guard.ArgumentNotNull(dispatcher, "dispatcher");
            Guard.ArgumentNotNull(winTransDirInfo, "winTransDirInfo");

            // An empty extension gives the pattern "*.rwtxlf", so files of every language in the
            // directory are watched.
            _fileSystemWatcher = new FileSystemWatcher(winTransDirInfo.FullName,
                                                       WinTransProperties.GetFilePattern(string.Empty))
                {
                    EnableRaisingEvents = false
                };

            // The handler is attached while raising is still off, so no event can fire before it
            // is subscribed.
            _fileSystemWatcher.Changed += OnTranslationFileChanged;
            _fileSystemWatcher.EnableRaisingEvents = true;
        }

        public ITranslationManager TranslationManager { get; private set; }

        public void Dispose()
        {
            if (_fileSystemWatcher != null)
            {
                _fileSystemWatcher.EnableRaisingEvents = false;
                _fileSystemWatcher.Changed -= OnTranslationFileChanged;
                try
                {
                    _fileSystemWatcher.Dispose();
                }
                finally
                {
                    _fileSystemWatcher = null;
                }
            }
        }

        /// <summary>
        /// Returns true only if a dispatch was pending. Clearing the flag lets the next file change
        /// queue a fresh dispatch.
        /// </summary>
        private bool ResetDispatchRequiredFlag()
        {
            return Interlocked.Exchange(ref _dispatchRecorded, DispatchNotRecordedFlag) ==
                   DispatchRecordedFlag;
        }

        private bool RegisterRequiredDispatch()
        {
            return Interlocked.Exchange(ref _dispatchRecorded,
                                        DispatchRecordedFlag) ==
                   DispatchNotRecordedFlag;
        }

        private void OnTranslationFileChanged(object sender, FileSystemEventArgs e)
        {
            if (RegisterRequiredDispatch())
            {
                // Further events that arrive before this runs find the flag already set and queue
                // nothing more.
                _dispatcher.BeginInvoke(new Action(DispatchedTranslationFileChanged), DispatcherPriority.Normal);
            }
        }

        private void DispatchedTranslationFileChanged()
        {
            if (ResetDispatchRequiredFlag())
            {
                TranslationManager.ForceRefresh();
            }
        }
    }
}
