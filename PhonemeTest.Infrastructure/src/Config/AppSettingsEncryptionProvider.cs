/*
 * Implements the encryption provider contract with no working behaviour: Encrypt and Decrypt both
 * throw NotSupportedException, whatever input they get.
 */
using System;
using Norlebex.Core.Settings;

namespace Norlebex.PhonemeTest.Infrastructure.Config
{
    public class AppSettingsEncryptionProvider : IEncryptionProvider
    {
        public string Decrypt(string encryptedInput)
        {
            throw new NotSupportedException("Feature not supported");
        }

        public string Encrypt(string original)
        {
            throw new NotSupportedException("Feature not supported");
        }
    }
}
