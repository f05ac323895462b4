/*
 * Holds the one session template configuration set that is currently open, and loads, saves and
 * swaps it, raising CurrentConfigurationSetChanged when it changes. The constructor loads at once:
 * with no remembered path, it ensures a configuration folder built from the environment's AppName
 * and ConfigFolder exists, then reads the test configuration file inside it. Every load clears the
 * current set and tries the file through the serialization service, falling back to the service's
 * default set when that gives nothing. SetCurrentConfigurationSet and the private openers require
 * that no set is open, so callers must close one before opening another.
 */
using System;
using System.IO;
using System.Linq;
using Norlebex.Core;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Serialization.Model;


namespace Norlebex.PhonemeTest.ApplicationServices.Session
{
    public class SessionTemplateConfigurationService : ISessionTemplateConfigurationService
    {
        private readonly ISessionTemplateConfigurationSerializationService _configurationSerializationService;
        private readonly IEnvironment _environment;
        /// <summary>
        /// Null means no set is open; the open and set methods refuse to replace a non-null value.
        /// </summary>
        private ISessionTemplateConfigurationSet _currentConfigurationSet;
        /// <summary>
        /// Path of the last file load that did not throw; while it is empty, the parameterless
        /// LoadConfigurationSet uses the configuration folder instead.
        /// </summary>
        private string _actConfigurationFullName = "";

        public SessionTemplateConfigurationService(ISessionTemplateConfigurationSerializationService configurationSerializationService, IEnvironment environment)
        {
            Guard.ArgumentNotNull(configurationSerializationService, "configurationSerializationService");
            Guard.ArgumentNotNull(environment, "environment");

            _configurationSerializationService = configurationSerializationService;
            _environment = environment;
            // Runs inside the constructor, so a set is loaded before any caller can subscribe to
            // CurrentConfigurationSetChanged.
            LoadConfigurationSet();
        }

        public event EventHandler CurrentConfigurationSetChanged;

        public ISessionTemplateConfigurationSet CurrentConfigurationSet
        {
            get { return _currentConfigurationSet; }
        }

        /// <summary>
        /// Assigns first and then notifies, so handlers that read CurrentConfigurationSet see the
        /// new set. Throws InvalidOperationException if a set is already open.
        /// </summary>
        public void SetCurrentConfigurationSet(ISessionTemplateConfigurationSet configuration)
        {
            Guard.ArgumentNotNull(configuration, "configuration");

            if (_currentConfigurationSet != null)
            {
                throw new InvalidOperationException("Close configuration first.");
            }

            _currentConfigurationSet = configuration;

            CurrentConfigurationSetChanged.Notify(this, EventArgs.Empty);
        }

        /// <summary>
        /// With a set open this throws InvalidOperationException; otherwise it throws
        /// NotSupportedException, so it never creates a set.
        /// </summary>
        public void CreateNewConfigurationSet()
        {
            if (_currentConfigurationSet != null)
            {
                throw new InvalidOperationException("Close current configuration first.");
            }

            throw new NotSupportedException("Creating a new configuration set is not supported.");
        }

        /// <summary>
        /// Writes the open set to the given path without touching the remembered load path, so a
        /// later parameterless reload still reads the previously loaded file.
        /// </summary>
        public void SaveCurrentConfigurationSet(string saveConfigurationFullName)
        {
            if (_currentConfigurationSet == null)
            {
                throw new InvalidOperationException("Open or create a new configuration first.");
            }

            _configurationSerializationService.Serialize(_currentConfigurationSet, saveConfigurationFullName);
        }

        /// <summary>
        /// Returns without raising the event when nothing is open, so
        /// CurrentConfigurationSetChanged fires only when the value really changes.
        /// </summary>
        public void CloseCurrentConfigurationSet()
        {
            if (_currentConfigurationSet == null)
            {
                return;
            }

            _currentConfigurationSet = null;
            CurrentConfigurationSetChanged.Notify(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reloads from the last remembered path when there is one; otherwise it reads the test
        /// configuration file in the configuration folder.
        /// </summary>
        public void LoadConfigurationSet()
        {
            if (!String.IsNullOrEmpty(_actConfigurationFullName))
            {
                LoadConfigurationSet(_actConfigurationFullName);
            }
            else
            {

            
 
            // Create configuration directory if it does not exist
            var configFullPath = Path.Combine(_environment.AppName, _environment.ConfigFolder);

            // Errors while creating the folder are swallowed; the load below then finds no file
            // and falls back to the default set.
            try
            {
                Directory.CreateDirectory(configFullPath);
            }
            catch
            {
                // ignored
            }

            LoadConfigurationSet(Path.Combine(configFullPath, _environment.TestConfigFileName));
            }
        }

        /// <summary>
        /// Returns true only when the named file produced a set; a false result still leaves the
        /// default set open.
        /// </summary>
        public bool LoadConfigurationSet(string loadConfigurationFullName)
        {
            // Cleared directly rather than through CloseCurrentConfigurationSet, so no change
            // event is raised for this empty state, and the guard in OpenConfiguration passes.
            _currentConfigurationSet = null;
            var openConfigurationSucceeded = false;
            try
            {
                openConfigurationSucceeded = OpenConfiguration(loadConfigurationFullName);
                // Recorded whenever OpenConfiguration returns without throwing, including when it
                // returns false because the file is missing or deserializes to null.
                _actConfigurationFullName = loadConfigurationFullName;
            }
            catch
            {
                // ignored
            }

            // An exception during opening leaves openConfigurationSucceeded false, so errors and
            // missing files take the same fallback path.
            if (openConfigurationSucceeded == false)
            {
                OpenDefaultConfiguration();
            }

            return openConfigurationSucceeded;
        }

        /// <summary>
        /// Opens an session template configuration set from file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns><c>True</c> if loading succeeded, otherwise <c>false</c>.</returns>
        /// <exception cref="System.InvalidOperationException">Close current configuration first.</exception>
        private bool OpenConfiguration(string filePath)
        {
            Guard.ArgumentNotNull(filePath, "filePath");

            if (_currentConfigurationSet != null)
            {
                throw new InvalidOperationException("Close current configuration first.");
            }

            if (File.Exists(filePath))
            {
                ISessionTemplateConfigurationSet configurationSet = _configurationSerializationService.Deserialize(filePath);

                if (configurationSet != null)
                {
                    SetCurrentConfigurationSet(configurationSet);
                    return true;
                }
            }

            return false;
        }



        /// <summary>
        /// Opens the default configuration.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Close current configuration first.</exception>
        private void OpenDefaultConfiguration()
        {
            if(_currentConfigurationSet != null)
            {
                throw new InvalidOperationException("Close current configuration first.");
            }

            // Whatever the serializer returns goes through SetCurrentConfigurationSet, so its null
            // guard also applies to the default set.
            ISessionTemplateConfigurationSet configurationSet = _configurationSerializationService.DeserializeDefaultConfiguration();
            SetCurrentConfigurationSet(configurationSet);
        }


    }
}
