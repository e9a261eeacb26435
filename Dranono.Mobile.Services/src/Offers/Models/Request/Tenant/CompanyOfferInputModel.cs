/*
 * Request body describing a company making a tenancy offer: its name, registered number, postal
 * address split into lines, a contact person and a signatory, each sent under the JSON name in its
 * attribute. OfferId links these details to an offer by its id.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Offers.Models.Request.Tenant
{
    public class CompanyOfferInputModel
    {
        [JsonProperty("offerId")]
        public int OfferId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("registeredNumber")]
        public string RegisteredNumber { get; set; }

        /// <summary>
        /// Address lines are separate strings, so the receiver, not this type, decides how they
        /// combine.
        /// </summary>
        [JsonProperty("line1")]
        public string Line1 { get; set; }

        [JsonProperty("line2")]
        public string Line2 { get; set; }

        [JsonProperty("district")]
        public string District { get; set; }

        [JsonProperty("town")]
        public string Town { get; set; }

        [JsonProperty("county")]
        public string County { get; set; }

        [JsonProperty("postcode")]
        public string Postcode { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        /// <summary>
        /// The contact person has a title, names, email and phone.
        /// </summary>
        [JsonProperty("contactTitle")]
        public string ContactTitle { get; set; }

        [JsonProperty("contactForename")]
        public string ContactForename { get; set; }

        [JsonProperty("contactSurname")]
        public string ContactSurname { get; set; }

        [JsonProperty("contactEmail")]
        public string ContactEmail { get; set; }

        [JsonProperty("contactPhone")]
        public string ContactPhone { get; set; }

        /// <summary>
        /// Signatory fields mirror the contact fields except that there is no phone number.
        /// </summary>
        [JsonProperty("signatoryTitle")]
        public string SignatoryTitle { get; set; }

        [JsonProperty("signatoryForename")]
        public string SignatoryForename { get; set; }

        [JsonProperty("signatorySurname")]
        public string SignatorySurname { get; set; }

        [JsonProperty("signatoryEmail")]
        public string SignatoryEmail { get; set; }
    }
}
