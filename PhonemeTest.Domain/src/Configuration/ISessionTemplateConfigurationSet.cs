/*
 * Exposes session template configurations as a getter-only ObservableCollection: the list itself
 * cannot be swapped, but its adds and removes raise change notifications.
 */
using System.Collections.ObjectModel;

namespace Norlebex.PhonemeTest.Domain.Configuration
{
    public interface ISessionTemplateConfigurationSet
    {
        #region Associations

        /// <summary>
        /// Gets the configurations.
        /// </summary>
        /// <value>The configurations.</value>
        ObservableCollection<ISessionTemplateConfiguration> SessionTemplateConfigurations { get; }

        #endregion

    }
}
