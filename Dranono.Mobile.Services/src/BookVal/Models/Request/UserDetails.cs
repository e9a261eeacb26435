/*
 * Request body that combines the user, the home address and contact details with the email
 * marketing choice. It also carries a fixed source value.
 */
namespace Dranono.Mobile.Services.BookVal.Models.Request
{
    using Newtonsoft.Json;

    public class UserDetails
    {
        [JsonProperty("user")]
        public User User { get; set; }

        [JsonProperty("homeAddress")]
        public Property HomeAddress { get; set; }

        [JsonProperty("contact")]
        public Contact Contact { get; set; }

        [JsonProperty("allowEmailMarketing")]
        public bool AllowEmailMarketing { get; set; }

        /// <summary>
        /// Getter-only with a constant result, so every serialized UserDetails carries source
        /// "BookValuation" and no caller can change it.
        /// </summary>
        [JsonProperty("source")]
        public string Source
        {
            get { return "BookValuation"; }
        }
    }
}
