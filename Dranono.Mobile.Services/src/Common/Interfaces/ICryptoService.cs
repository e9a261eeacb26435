/*
 * Encrypts and decrypts strings using a password that the caller supplies with each call.
 */
namespace Dranono.Mobile.Services.Common.Interfaces
{
    public interface ICryptoService
    {
        string Encrypt(string textToEncrypt, string encryptionPassword);
        string Decrypt(string encryptedText, string encryptionPassword);
    }
}
