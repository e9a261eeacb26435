/*
 * Contract that turns a string of data into a hash string.
 */
namespace Dranono.Mobile.Services.Common.Authentication.Services.Interfaces
{
    public interface ILoginCryptoService
    {
        string GenerateHash(string data);
    }
}
