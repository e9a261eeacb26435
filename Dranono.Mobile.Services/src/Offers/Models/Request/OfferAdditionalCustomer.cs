/*
 * Person record for an extra customer on an offer: ids, split name parts, email, phone and an
 * optional birth date. Its JSON keys match MakeOfferRequestModel.BuyersModel, except that it has
 * none of the address fields.
 */
using System;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Offers.Models.Request
{
    public class OfferAdditionalCustomer
    {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("forename")]
        public string Forename { get; set; }

        [JsonProperty("middlename")]
        public string Middlename { get; set; }

        [JsonProperty("surname")]
        public string Surname { get; set; }

        [JsonProperty("offerId")]
        public int OfferId { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("dateOfBirth")]
        public DateTime? DateOfBirth { get; set; }
    }
}
