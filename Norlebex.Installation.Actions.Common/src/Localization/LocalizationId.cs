/*
 * Pairs a resource key with the text to use when no translation exists; both must be non-null.
 * ToString yields the key, which is what appears when an id is passed as a format argument.
 */
using Norlebex.Installation.Libraries.Common;

namespace Norlebex.Installation.Actions.Common.Localization
{
    public sealed class LocalizationId
    {
        private readonly string _id;
        private readonly string _fallbackText;

        public LocalizationId(string id, string fallbackText)
        {
            _id = id.ArgumentNotNull("id");
            _fallbackText = fallbackText.ArgumentNotNull("fallbackText");
        }

        public string Id
        {
            get { return _id; }
        }

        public string FallbackText
        {
            get { return _fallbackText; }
        }

        public override string ToString()
        {
            return _id;
        }
    }
}
