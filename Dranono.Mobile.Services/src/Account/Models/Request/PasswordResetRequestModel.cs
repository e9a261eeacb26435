/*
 * Request body carrying the address for a password reset, sent as "email".
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Account.Models.Request
{
    public class PasswordResetRequestModel
    {
        [JsonProperty("email")]
        public string Email { get; set; }
    }
}
