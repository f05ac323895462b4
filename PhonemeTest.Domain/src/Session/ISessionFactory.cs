/*
 * Creates empty sessions, sessions from a template configuration, or sessions from a prototype
 * plus a configuration, along with envelopes; ConnectWith attaches a session repository.
 */
using Norlebex.PhonemeTest.Domain.Configuration;

namespace Norlebex.PhonemeTest.Domain.Session
{
    public interface ISessionFactory
    {
        ISession CreateNew();

        ISession CreateNew(ISessionTemplateConfiguration sessionTemplateConfiguration);

        ISession CreateNew(ISession prototype, ISessionTemplateConfiguration sessionTemplateConfiguration);

        ISessionEnvelope CreateNewEnvelope();

        void ConnectWith(ISessionRepository sessionRepository);
    }
}
