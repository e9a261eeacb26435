/*
 * Builds the login request whose Email, Password and Token Refit sends under the names username,
 * password and token.
 */
using Dranono.Mobile.Services.Common.Authentication.Services.Interfaces;
using Refit;

namespace Dranono.Mobile.Services.Common.Authentication.Models.Request
{
    public class LoginRequest
    {
        [AliasAs("username")]
        public string Email { get; set; }

        [AliasAs("password")]
        public string Password { get; set; }

        [AliasAs("token")]
        public string Token { get; set; }

        /// <summary>
        /// Leaves every field null, so Login later rejects it as missing credentials.
        /// </summary>
        public LoginRequest() { }

        public LoginRequest(string email, string password)
        {
            var cryptoService = InversionOfControl.IoC.Container.Get<ILoginCryptoService>();
            Email = email;
            Password = password;
            Token = cryptoService.GenerateHash(Email + Password);

        }
    }
}
