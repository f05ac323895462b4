/*
 * Wraps one COM Session. Actions returns a new Noah3Actions over it each time, so adds and
 * removals act on the session's collection.
 */
using Interop.Telvara.ModuleServer;

namespace Norlebex.NoahIntegration.Module.Telvara
{
    public class Noah3Session : INoahSession
    {
        private readonly Session _currentSession;

        public Noah3Session(Session currentSession)
        {
            _currentSession = currentSession;
        }

        public INoahActions Actions
        {
            get { return new Noah3Actions(_currentSession); }
        }
    }
}
