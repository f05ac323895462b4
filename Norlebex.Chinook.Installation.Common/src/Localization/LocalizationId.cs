/*
 * Immutable key for a translatable text: Id is used to look up translations, and FallbackText is
 * used when none is found. Both must be non-null. ToString returns Id, so format strings log the
 * key.
 */
namespace Norlebex.Chinook.Installation.Common.Localization
{
    public sealed class LocalizationId
    {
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

        private readonly string _id;
        private readonly string _fallbackText;
    }
}
