/*
 * Reads and writes an object as DataContractSerializer XML in a file. Deserialize opens an
 * existing file and fails if it is absent. Serialize deletes any existing file first, because
 * FileMode.CreateNew throws when the file is already there.
 */
using System.IO;
using System.Runtime.Serialization;

namespace Norlebex.Installation.Libraries.Common.Serialization
{
    public class DataContractSerializationHelper
    {
        public static T Deserialize<T>(string configurationFilepath)
        {
            using (var stream = new FileStream(configurationFilepath, FileMode.Open))
            {
                var serializer = new DataContractSerializer(typeof(T));
                return (T)serializer.ReadObject(stream);
            }
        }

        public static bool Serialize<T>(string configurationFilepath, T instance)
        {
            if (File.Exists(configurationFilepath))
            {
                File.Delete(configurationFilepath);
            }

            using (var stream = new FileStream(configurationFilepath, FileMode.CreateNew))
            {
                var serializer = new DataContractSerializer(typeof(T));
                serializer.WriteObject(stream, instance);

                // Checked while the stream is still open, so after WriteObject returns without
                // throwing this reports true.
                return File.Exists(configurationFilepath);
            }
        }
    }
}
