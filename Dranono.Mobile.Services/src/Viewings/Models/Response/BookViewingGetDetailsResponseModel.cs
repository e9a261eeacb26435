/*
 * Deserialization target for booking a viewing. It holds the property and listing, the address
 * parts and full address, the letting checks, an email and login state, sale situation answers,
 * and the last workflow step with any booking confirmation.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Viewings.Models.Response
{
    public class BookViewingGetDetailsResponseModel
    {
        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }

        [JsonProperty("listingId")]
        public string ListingId { get; set; }

        [JsonProperty("toLet")]
        public bool ToLet { get; set; }

        [JsonProperty("street")]
        public string Street { get; set; }

        [JsonProperty("town")]
        public string Town { get; set; }

        [JsonProperty("county")]
        public string County { get; set; }

        [JsonProperty("postcode")]
        public string Postcode { get; set; }

        [JsonProperty("fullAddress")]
        public string FullAddress { get; set; }

        /// <summary>
        /// Null when the JSON has no tenancyChecksViewModel object.
        /// </summary>
        [JsonProperty("tenancyChecksViewModel")]
        public TenancyChecksViewModel TenancyChecksViewModel { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("loggedIn")]
        public bool LoggedIn { get; set; }

        /// <summary>
        /// Nullable, so an unanswered question stays null rather than reading as false.
        /// PropertyToSell and SaleProgression follow the same rule.
        /// </summary>
        [JsonProperty("existingCustomer")]
        public bool? ExistingCustomer { get; set; }

        [JsonProperty("propertyToSell")]
        public bool? PropertyToSell { get; set; }

        [JsonProperty("saleProgression")]
        public Common.Enums.SaleProgressOption? SaleProgression { get; set; }

        [JsonProperty("portal")]
        public PortalType? Portal { get; set; }

        /// <summary>
        /// Not nullable, so an absent value deserializes to the enum's default member.
        /// </summary>
        [JsonProperty("lastActionCompleted")]
        public Property.Enums.WorkflowStepType LastActionCompleted { get; set; }

        [JsonProperty("confirmation")]
        public Common.Models.Response.BookViewingConfirmationResponseModel Confirmation { get; set; }

        [JsonProperty("mainImageUrl")]
        public string MainImageUrl { get; set; }

        [JsonProperty("userId")]
        public int UserId { get; set; }

        /// <summary>
        /// Null when the JSON omits closingDate or sends null.
        /// </summary>
        [JsonProperty("closingDate")]
        public System.DateTime? ClosingDate{ get; set; }
    }
}
