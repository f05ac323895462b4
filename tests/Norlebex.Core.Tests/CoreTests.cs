/*
 * Checks that the core compression helper, the zip helper and the config reader give back what was
 * put in. Each test works under its own temp folder: the constructor creates it and Dispose
 * deletes it with all its content. xUnit builds a new instance for every test, so no two tests
 * share a folder or see each other's files.
 */
using System;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Norlebex.Core.Compression;
using Norlebex.Core.Compression.Zip;
using Norlebex.Core.Configuration;
using Xunit;

namespace Norlebex.Core.Tests
{
    public class CoreTests : IDisposable
    {
        /// <summary>
        /// A new Guid under the temp path gives every instance a folder of its own.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public CoreTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // The recursive delete also removes the files and subfolders the tests leave behind.
            Directory.Delete(_folder, true);
        }

        [Theory]
        [InlineData(CompressionType.Uncompressed)]
        [InlineData(CompressionType.DeflateStream)]
        public void CompressedDataDecompressesToTheOriginalAndTellsItsType(CompressionType compressionType)
        {
            // 100 repeats of the 13-character phrase give 1300 bytes of repetitive UTF-8 text for
            // the round trip.
            var original = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("session data ", 100)));
            var compressed = new MemoryStream();
            CompressionHelper.Compress(compressionType, new MemoryStream(original), compressed);
            // Writing moved the position to the end of the data, so the stream is rewound before
            // Decompress reads it.
            compressed.Position = 0;

            var decompressed = new MemoryStream();
            // Decompress reports the type it finds in the stream, so the round trip must also give
            // back the type used to compress.
            Assert.Equal(compressionType, CompressionHelper.Decompress(compressed, decompressed));
            Assert.Equal(original, decompressed.ToArray());
        }

        [Fact]
        public void DecompressingAStreamOfAnUnknownTypeFails()
        {
            // Three bytes that match no compression type must make Decompress throw
            // InvalidDataException rather than return a type.
            Assert.Throws<InvalidDataException>(() => CompressionHelper.Decompress(new MemoryStream(new byte[] { 9, 1, 2 }), new MemoryStream()));
        }

        [Fact]
        public void ZipHoldsTheFilesOfTheFolderAndItsSubfolders()
        {
            var source = Directory.CreateDirectory(Path.Combine(_folder, "logs")).FullName;
            File.WriteAllText(Path.Combine(source, "app.log"), "log");
            Directory.CreateDirectory(Path.Combine(source, "config"));
            File.WriteAllText(Path.Combine(source, "config", "Default.config"), "<configuration/>");
            var zipFile = Path.Combine(source, "support.zip");

            // The zip is created inside the folder it packs, yet the expected entries below hold
            // no support.zip.
            ZipHelper.CreateFastZip(zipFile, source, true, "");

            using (var zip = ZipFile.OpenRead(zipFile))
            {
                // The entry names are sorted so the order in the archive does not matter, and the
                // file in the subfolder is named with a forward slash.
                Assert.Equal(new[] { "app.log", "config/Default.config" }, zip.Entries.Select(e => e.FullName).OrderBy(n => n));
            }
        }

        [Fact]
        public void ConfigManagerReadsSectionsOfAGivenFile()
        {
            var file = Path.Combine(_folder, "Default.config");
            // The configSections entry declares Custom as an AppSettingsSection, so GetSection can
            // read it with the same type as appSettings.
            File.WriteAllText(file, @"<configuration>
  <configSections><section name=""Custom"" type=""System.Configuration.AppSettingsSection, System.Configuration, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"" /></configSections>
  <appSettings><add key=""ApplicationName"" value=""PhonemeTest"" /></appSettings>
  <Custom><add key=""LogConfigFile"" value=""Log.config"" /></Custom>
</configuration>");

            Assert.Equal("PhonemeTest", ConfigManager.GetAppSettingsSection(file).Settings["ApplicationName"].Value);
            Assert.Equal("Log.config", ConfigManager.GetSection<AppSettingsSection>(file, "Custom").Settings["LogConfigFile"].Value);
            // A section the file does not declare gives null rather than an exception.
            Assert.Null(ConfigManager.GetSection<AppSettingsSection>(file, "Missing"));
        }
    }
}
