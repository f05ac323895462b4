/*
 * Saves and loads session template configuration sets by file path or by Stream.
 */
using System.IO;
using Norlebex.PhonemeTest.Domain.Configuration;

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
    public interface ISessionTemplateConfigurationSerializationService
    {
        void Serialize(ISessionTemplateConfigurationSet configuration, string filePath);
        ISessionTemplateConfigurationSet Deserialize(string filePath);
        void Serialize(ISessionTemplateConfigurationSet configuration, Stream stream);
        ISessionTemplateConfigurationSet Deserialize(Stream stream);
        /// <summary>
        /// This takes no argument, so the implementation alone decides where the default
        /// configuration comes from.
        /// </summary>
        ISessionTemplateConfigurationSet DeserializeDefaultConfiguration();
    }
}
