/*
 * Request body for a new offer on a property. It holds the amount, a comment, optional buyer
 * details, a list of buyers and an optional expert id. It does not extend the negotiation base, so
 * it refers to a property id instead of an offer id and history id.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation;

namespace Dranono.Mobile.Services.Offers.Models.Request
{
    public class MakeOfferRequestModel
    {
        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }
        [JsonProperty("offerAmount")]
        public decimal OfferAmount { get; set; }
        [JsonProperty("comment")]
        public string Comment { get; set; }

        /// <summary>
        /// BuyerAdditionalDetailsModel comes from the imported domain negotiation namespace.
        /// </summary>
        [JsonProperty("buyerAdditionalDetails")]
        public BuyerAdditionalDetailsModel BuyerAdditionalDetails { get; set; }

        /// <summary>
        /// With Newtonsoft's default settings, a null list is written as JSON null and an empty
        /// list as an empty array.
        /// </summary>
        [JsonProperty("buyers")]
        public List<BuyersModel> Buyers { get; set; }

        /// <summary>
        /// Nullable, so a missing expert is written as null instead of 0.
        /// </summary>
        [JsonProperty("expertId")]
        public int? ExpertId { get; set; }

        /// <summary>
        /// Buyer entry whose Name sits alongside separate forename, middlename and surname fields;
        /// nothing here derives one from the others.
        /// </summary>
        public class BuyersModel
        {
            [JsonProperty("id")]
            public int Id { get; set; }
            /// <summary>
            /// Each buyer has its own OfferId as a plain int, which is 0 unless it is set.
            /// </summary>
            [JsonProperty("offerId")]
            public int OfferId { get; set; }
            [JsonProperty("name")]
            public string Name { get; set; }
            [JsonProperty("forename")]
            public string Forename { get; set; }
            [JsonProperty("middlename")]
            public string Middlename { get; set; }
            [JsonProperty("surname")]
            public string Surname { get; set; }
            [JsonProperty("email")]
            public string Email { get; set; }
            [JsonProperty("phone")]
            public string Phone { get; set; }
            /// <summary>
            /// Nullable, so an unknown birth date stays null rather than DateTime.MinValue.
            /// </summary>
            [JsonProperty("dateOfBirth")]
            public DateTime? DateOfBirth { get; set; }
            [JsonProperty("addressLine1")]
            public string AddressLine1 { get; set; }
            [JsonProperty("addressLine2")]
            public string AddressLine2 { get; set; }
            [JsonProperty("town")]
            public string Town { get; set; }
            [JsonProperty("county")]
            public string County { get; set; }
            [JsonProperty("postcode")]
            public string Postcode { get; set; }
        }
    }
}
