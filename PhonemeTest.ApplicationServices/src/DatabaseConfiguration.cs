/*
 * Builds the patient database connection string once, from a configured template and the data file
 * location.
 */
using Norlebex.Core;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using Norlebex.PhonemeTest.ApplicationServices.Patient;
using System.IO;

namespace Norlebex.PhonemeTest.ApplicationServices
{
    public class DatabaseConfiguration : IDatabaseConfiguration
    {
        public DatabaseConfiguration(IDataBaseConfigurationConfig config,  IEnvironment environment)
        {
            Guard.ArgumentNotNull(config, nameof(config));
            Guard.ArgumentNotNull(environment, nameof(environment));

            var databasePath = Path.Combine(environment.DataFolder, environment.PatientsDataFileName);

            // Every "{path}" in the template becomes the combined path, matched case-sensitively;
            // e.g. "Data Source={path}" with folder D and file p.db gives "Data Source=D\p.db" on
            // Windows.
            ConnectionString = config.ConnectionString.Replace("{path}",databasePath);
        }

        public string ConnectionString { get; private set; }

        public interface IDataBaseConfigurationConfig
        {
            string ConnectionString { get; }
        }
    }
}
