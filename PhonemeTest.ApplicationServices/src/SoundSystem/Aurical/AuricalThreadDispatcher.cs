using System;
using System.Windows.Threading;
using Norlebex.Core.Presentation.Threading;

namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical
{
    // I have to do this workaround, because aurical proxy dll must run in a single thread.
    // http://stackoverflow.com/questions/1084349/how-to-run-a-cross-thread-comextracted-dll-in-a-sta-thread
    // http://beyondrelational.com/modules/2/blogs/28/posts/10826/com-marshelling-picture-the-big-one.aspx
    public class AuricalThreadDispatcher : IDisposable
    {
        /// <summary>
        /// Every call through Invoke runs on one dedicated dispatcher thread at Send priority and
        /// blocks until it returns.
        /// </summary>
        private readonly ThreadDispatcher _threadDispatcher;
        private readonly Dispatcher _dispatcher;
        
        public AuricalThreadDispatcher()
        {
            _threadDispatcher = new ThreadDispatcher("Aurical dispatcher");
            _dispatcher = _threadDispatcher.Dispatcher;
        }
        
        public object Invoke(Delegate method, params object[] parameters)
        {
            // Synchronous; exceptions from the delegate reach the caller.
            return _dispatcher.Invoke(method, DispatcherPriority.Send, parameters);
        }
        
        /// <summary>
        /// Frees any resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            _threadDispatcher.Dispose();
        }
    }    
}    
