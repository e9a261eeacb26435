/*
 * Lawyer details returned for an offer: a nullable id, firm and address, contact name, email,
 * reference and telephone. It also has an unlock flag, a deferred-payment flag and an optional
 * payment method. Apart from the id and these three fields, its keys match
 * SubmitLawyerRequestModel.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class LawyerDetailsResponseModel
    {
        /// <summary>
        /// Nullable, so a missing id deserializes as null instead of 0.
        /// </summary>
        [JsonProperty("id")]
        public int? Id { get; set; }

        [JsonProperty("firm")]
        public string Firm { get; set; }

        [JsonProperty("line1")]
        public string Line1 { get; set; }

        [JsonProperty("line2")]
        public string Line2 { get; set; }

        [JsonProperty("town")]
        public string Town { get; set; }

        [JsonProperty("county")]
        public string County { get; set; }

        [JsonProperty("postcode")]
        public string Postcode { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("reference")]
        public string Reference { get; set; }

        [JsonProperty("telephone")]
        public string Telephone { get; set; }

        [JsonProperty("hasUnlockedEzieLawyer")]
        public bool HasUnlockedEzieLawyer { get; set; }

        [JsonProperty("isDeferredPayment")]
        public bool IsDeferredPayment { get; set; }

        /// <summary>
        /// Nullable enum, so a missing or null key gives null, a state the two bools above cannot
        /// hold.
        /// </summary>
        [JsonProperty("deferredPaymentMethod")]
        public PaymentMethod? DeferredPaymentMethod { get; set; }
    }
}
