/*
 * Reads input parameters from installer session properties, which immediate actions can reach
 * directly. A property read that throws counts as missing.
 */
using Norlebex.Installation.Libraries.Common;

namespace Norlebex.Installation.Actions.Common.Internal
{
    internal class ImmediateInputParameterReader : InputParameterReaderBase
    {
        protected override bool TryGetParameter(ISession session, string key, out string value)
        {
            session.ArgumentNotNull("session");
            key.ArgumentNotNull("key");
            return session.TryGetSessionData(key, out value);
        }
    }
}
