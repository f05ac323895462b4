/*
 * Read-only INoahPatient over a COM Client that forwards the id, names and dates directly.
 * Sessions wraps the client's session collection in a new Noah3Sessions on each access, which is
 * how callers reach ActionQuery for this patient.
 */
using Interop.Telvara.ModuleServer;

namespace Norlebex.NoahIntegration.Module.Telvara
{
    public class Noah3Patient : INoahPatient
    {
        private readonly Client _currentClient;

        public Noah3Patient(Client currentClient)
        {
            _currentClient = currentClient;
        }

        public int Id
        {
            get { return _currentClient.ID; }
        }

        public System.DateTime CreateDate
        {
            get { return _currentClient.CreateDate; }
        }

        public string FirstName
        {
            get { return _currentClient.FirstName; }
        }

        public string LastName
        {
            get { return _currentClient.LastName; }
        }

        public System.DateTime BirthDate
        {
            get { return _currentClient.BirthDate; }
        }

        public INoahSessions Sessions
        {
            // Each access creates a new wrapper, so every ActionQuery call starts from a fresh
            // builder with no criteria.
            get { return new Noah3Sessions(_currentClient.Sessions); }
        }
    }
}
