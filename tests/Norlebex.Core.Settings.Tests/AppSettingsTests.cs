/*
 * Saves values of several kinds with one settings control and reads them back with a second
 * control loaded from the same file, so only what reached the file can pass. The encryption
 * provider throws on every call, which shows how the handler behaves when encryption fails: the
 * encrypted value is refused and never stored. A second test checks that a key set with no values
 * falls back to the caller's default.
 */
using System;
using System.IO;
using Norlebex.Core.Settings;
using Xunit;

namespace Norlebex.Core.Settings.Tests
{
    public class AppSettingsTests
    {
        // As the program's own provider (PhonemeTest.Infrastructure): encryption is not supported.
        class NoEncryption : IEncryptionProvider
        {
            /// <summary>
            /// Both methods throw, so any encrypted setting must fail.
            /// </summary>
            public string Decrypt(string encryptedInput) { throw new NotSupportedException(); }
            public string Encrypt(string original) { throw new NotSupportedException(); }
        }

        [Fact]
        public void ValuesSavedByOneControlAreReadBackByANewOne()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".settings");
            try
            {
                var control = AppSettingsControlFactory.Create(new NoEncryption(), EnumConversionProviderFactory.CreateReflectionBasedEnumConversionProvider());
                control.AppSettingsHandler.SetStringValues("Localization.Language", "de-DE");
                control.AppSettingsHandler.SetIntValues("Volume", 3, 4);
                control.AppSettingsHandler.SetEnumValues("Day", DayOfWeek.Friday);
                // The provider's exception does not escape; the handler reports false instead.
                Assert.False(control.AppSettingsHandler.SetEncryptedStringValue("Password", "secret"));
                // A unique file under the temp folder, deleted in finally, keeps runs apart.
                control.Save(file);

                var reloaded = AppSettingsControlFactory.Create(new NoEncryption(), EnumConversionProviderFactory.CreateReflectionBasedEnumConversionProvider());
                reloaded.Load(file);
                Assert.True(reloaded.AppSettingsHandler.TryGetStringValue("Localization.Language", out var language));
                Assert.Equal("de-DE", language);
                Assert.True(reloaded.AppSettingsHandler.TryGetIntValues("Volume", out var volumes));
                Assert.Equal(new[] { 3, 4 }, volumes);
                Assert.True(reloaded.AppSettingsHandler.TryGetEnumValue("Day", out DayOfWeek day));
                Assert.Equal(DayOfWeek.Friday, day);
                // A key that holds a string cannot be read as an int, so the lookup fails rather
                // than converting.
                Assert.False(reloaded.AppSettingsHandler.TryGetIntValue("Localization.Language", out _));
                // The refused password was never stored, so it is absent after the reload.
                Assert.False(reloaded.AppSettingsHandler.KeyExists("Password"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AKeySetWithoutValuesGivesTheDefault()
        {
            var control = AppSettingsControlFactory.Create(new NoEncryption(), EnumConversionProviderFactory.CreateReflectionBasedEnumConversionProvider());
            control.AppSettingsHandler.SetStringValues("Localization.Language");
            // The key exists but holds no value, so the default "en-US" comes back.
            Assert.Equal("en-US", control.AppSettingsHandler.GetStringValue("Localization.Language", "en-US"));
        }
    }
}
