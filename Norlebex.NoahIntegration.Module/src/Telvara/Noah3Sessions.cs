/*
 * Wraps a COM Sessions collection. Enumeration lazily wraps each session in a new Noah3Session.
 * Sessions exposes the raw object, whose Filter is configured by the query builder returned from
 * ActionQuery.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Interop.Telvara.ModuleServer;

namespace Norlebex.NoahIntegration.Module.Telvara
{
    public class Noah3Sessions : INoahSessions
    {
        private readonly Sessions _sessions;

        public Noah3Sessions(Sessions sessions)
        {
            _sessions = sessions;
        }

        public Sessions Sessions
        {
            get { return _sessions; }
        }

        public IEnumerator<INoahSession> GetEnumerator()
        {
            return _sessions.Cast<Session>().Select(session => new Noah3Session(session)).GetEnumerator();
        }

        public IActionQueryBuilder ActionQuery()
        {
            // Each call returns a new builder with no data type codes and no module.
            return new Noah3ActionQueryBuilder(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
