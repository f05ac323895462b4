/*
 * Creates sessions, optionally configured from a template or seeded with cloned test conditions
 * from an existing session. It also creates session envelopes tied to a repository. ConnectWith
 * sets the repository that every later envelope receives; envelopes created before any connection
 * get null.
 */
using System;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Execution.TestConditions;

namespace Norlebex.PhonemeTest.Domain.Session
{
    public class SessionFactory : ISessionFactory
    {
        #region Variables

        private ISessionRepository _sessionRepository;

        #endregion

        #region ISessionFactory Members

        public ISession CreateNew()
        {
            return new Session();
        }

        public ISession CreateNew(ISessionTemplateConfiguration sessionTemplateConfiguration)
        {
            Guard.ArgumentNotNull(sessionTemplateConfiguration, "sessionTemplateConfiguration");

            ISession session = CreateNew();
            session.SetConfiguration(sessionTemplateConfiguration);

            return session;
        }

        /// <summary>
        /// Of the prototype, only its test conditions are used, as a clone, and only when present.
        /// </summary>
        public ISession CreateNew(ISession prototype, ISessionTemplateConfiguration sessionTemplateConfiguration)
        {
            Guard.ArgumentNotNull(prototype, "prototype");
            Guard.ArgumentNotNull(sessionTemplateConfiguration, "sessionTemplateConfiguration");

            ISession session = CreateNew();

            session.SetConfiguration(sessionTemplateConfiguration);

            if (prototype.TestConditions != null)
            {
                session.SetTestConditions((ITestConditions) prototype.TestConditions.Clone());
            }

            return session;
        }

        /// <summary>
        /// CreationDate is local time taken from DateTime.Now at the moment of the call.
        /// </summary>
        public ISessionEnvelope CreateNewEnvelope()
        {
            return new SessionEnvelope(_sessionRepository)
                {
                    CreationDate = DateTime.Now
                };
        }

        /// <summary>
        /// Replaces any earlier repository; only envelopes created afterwards are given the new
        /// one.
        /// </summary>
        public void ConnectWith(ISessionRepository sessionRepository)
        {
            Guard.ArgumentNotNull(sessionRepository, "sessionRepository");
            _sessionRepository = sessionRepository;
        }

        #endregion
    }
}
