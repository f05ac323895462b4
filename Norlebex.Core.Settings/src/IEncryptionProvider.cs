/*
 * String-to-string cipher used for encrypted settings; Decrypt has to undo Encrypt for values to
 * round-trip.
 */
namespace Norlebex.Core.Settings
{
    public interface IEncryptionProvider
    {
        string Decrypt(string encryptedInput);

        string Encrypt(string original);
    }
}
