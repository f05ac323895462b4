/*
 * Reads a CustomActionData entry and returns the fallback instead of failing when the key is
 * absent.
 */
namespace Norlebex.Chinook.Installation.Common.CustomActions
{
    public static class SessionExtensions
    {
        public static string GetCustomActionData(this ISession session, string key, string fallbackValue)
        {
            string data;
            return session.TryGetCustomActionData(key, out data) ? data : fallbackValue;
        }
    }
}
