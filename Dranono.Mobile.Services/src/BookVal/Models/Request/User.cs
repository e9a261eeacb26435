/*
 * User part of a UserDetails request: names, email, a type string and whether SMS notifications
 * are on. Each is written under its camel-case JSON name.
 */
namespace Dranono.Mobile.Services.BookVal.Models.Request
{
    using Newtonsoft.Json;

    public class User
    {
        [JsonProperty("forename")]
        public string Forename { get; set; }

        [JsonProperty("lastname")]
        public string Lastname { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("smsNotificationsEnabled")]
        public bool SmsNotificationsEnabled { get; set; }
    }
}
