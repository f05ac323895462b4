/*
 * Reads input parameters from the custom action data, which is the only source a deferred action
 * has, rather than from session properties.
 */
using Norlebex.Installation.Libraries.Common;

namespace Norlebex.Installation.Actions.Common.Internal
{
    internal class DeferredInputParameterReader : InputParameterReaderBase
    {
        protected override bool TryGetParameter(ISession session, string key, out string value)
        {
            session.ArgumentNotNull("session");
            key.ArgumentNotNull("key");
            return session.TryGetCustomActionData(key, out value);
        }
    }
}
