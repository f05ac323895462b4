/*
 * Reads and writes AppSettings as XML through one XmlSerializer shared by all calls.
 * LoadWithBackupStrategy wraps Load. When loading throws, the file is set aside as an .error copy
 * and replaced from fileName.bak. After each attempt on an existing file, the .bak is refreshed
 * from whatever then sits at fileName. Save overwrites the target and reports failure instead of
 * throwing, while Load lets exceptions escape.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Norlebex.Core.Settings.Internal
{
    public static class AppSettingsFile
    {
        static readonly XmlSerializer Serializer = new XmlSerializerFactory().CreateSerializer(typeof(AppSettings));

        public static bool LoadWithBackupStrategy(string fileName, out AppSettings appSettings, out DateTime saveDate)
        {
            var backupFileName = fileName + ".bak";

            // A missing file returns false without touching any backup.
            if (!File.Exists(fileName))
            {
                appSettings = null;
                saveDate = DateTime.MinValue;
                return false;
            }

            try
            {
                if (!Load(fileName, out appSettings, out saveDate))
                {
                    appSettings = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);

                // Only an exception triggers recovery; a file whose root is not a settings element
                // returns false above without using the backup.
                if (!LoadBackupFile(fileName, backupFileName, out appSettings, out saveDate))
                    return false;
            }
            finally
            {
                // Runs after every outcome past the existence check; after recovery it copies the
                // restored file, so .bak follows the last file at fileName.
                CreateBackupFile(fileName, backupFileName);
            }

            return true;
        }

        public static bool Load(string fileName, out AppSettings appSettings, out DateTime saveDate)
        {
            using (var reader = new XmlTextReader(fileName))
            {
                // With no resolver, DTDs and external entities named in the file are not fetched.
                reader.XmlResolver = null;

                // This checks only the root element; malformed XML or a missing file surfaces as
                // an exception, not as false.
                if (!Serializer.CanDeserialize(reader))
                {
                    appSettings = null;
                    saveDate = DateTime.MinValue;
                    return false;
                }

                appSettings = (AppSettings)Serializer.Deserialize(reader);
                // Local last-write time of the file, reported later as the saving date.
                saveDate = File.GetLastWriteTime(fileName);

                reader.Close();
            }
            return true;
        }

        public static bool Save(string fileName, AppSettings appSettings, out DateTime saveDate)
        {
            try
            {
                using (TextWriter writer = new StreamWriter(fileName))
                {
                    Serializer.Serialize(writer, appSettings);
                    writer.Close();
                }

                saveDate = File.GetLastWriteTime(fileName);
                return true;
            }
            catch
            {
                saveDate = DateTime.MinValue;
                return false;
            }
        }

        static bool LoadBackupFile(string fileName, string backupFileName, out AppSettings appSettings, out DateTime saveDate)
        {
            try // to load the backup file
            {
                // first store the corrupt version
                if (File.Exists(fileName))
                {
                    // The random segment keeps successive corrupt copies apart; the original is
                    // deleted because File.Copy will not overwrite fileName.
                    File.Copy(fileName, fileName + "." + Path.GetRandomFileName() + ".error");
                    File.Delete(fileName);
                }

                File.Copy(backupFileName, fileName);
                Load(fileName, out appSettings, out saveDate);
            }
            catch
            {
                appSettings = null;
                saveDate = DateTime.MinValue;
                return false;
            }
            return true;
        }

        static void CreateBackupFile(string fileName, string backupFile)
        {
            try // for creating a backup file
            {
                if (File.Exists(backupFile))
                {
                    File.Delete(backupFile);
                }
                File.Copy(fileName, backupFile);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }
    }
}
