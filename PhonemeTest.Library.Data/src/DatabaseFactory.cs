using Norlebex.Core;

namespace Norlebex.PhonemeTest.Library.Data
{
    /// <summary>
    /// The public factory class to create a database.
    /// </summary>
    public class DatabaseFactory
    {
        /// <summary>
        /// Creates the sql CE database.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <returns></returns>
        public static ISqlCeDatabase CreateSqlCeDatabase(string connectionString)
        {
            // The returned database only stores the connection string; each connection it hands
            // out is new and unopened.
            return new SqlCeDatabase(connectionString);
        }
    }
}
