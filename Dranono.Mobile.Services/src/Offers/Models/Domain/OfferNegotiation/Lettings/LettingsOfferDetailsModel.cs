/*
 * Mirrors the offer-details JSON for a lettings offer: the overall status, the parties' ids, the
 * flags sent by the server, and two LettingsOfferDetailModel entries for the tenant's offer and
 * the landlord's response. LandlordNegotiationModelV2 and TenantNegotiationModel read their
 * comment checks through these two entries.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.Lettings
{
    public class LettingsOfferDetailsModel
    {
        [JsonProperty("offerStatus")]
        public OfferStatus OfferStatus { get; set; }

        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }

        [JsonProperty("tenantsOffer")]
        public LettingsOfferDetailModel TenantsOffer { get; set; }

        /// <summary>
        /// Either entry may be absent. The comment checks on the negotiation models use
        /// null-conditionals here and treat a null entry as having no comment.
        /// </summary>
        [JsonProperty("landlordsResponse")]
        public LettingsOfferDetailModel LandlordsResponse { get; set; }

        [JsonProperty("canWithdrawOffer")]
        public bool CanWithdrawOffer { get; set; }

        [JsonProperty("lastOfferHistoryId")]
        public int LastOfferHistoryId { get; set; }

        [JsonProperty("offerTenancyStatus")]
        public OfferTenancyStatus OfferTenancyStatus { get; set; }

        [JsonProperty("referencingPaid")]
        public bool ReferencingPaid { get; set; }

        [JsonProperty("studentLet")]
        public bool StudentLet { get; set; }

        [JsonProperty("negotiationExpertId")]
        public int NegotiationExpertId { get; set; }

        [JsonProperty("tenantId")]
        public int? TenantId { get; set; }

        [JsonProperty("landlordId")]
        public int LandlordId { get; set; }

        [JsonProperty("isExpertNegotiating")]
        public bool IsExpertNegotiating { get; set; }

        /// <summary>
        /// Action names arrive as plain strings, and the array is null if the JSON omits it.
        /// </summary>
        [JsonProperty("availableActions")]
        public string[] AvailableActions { get; set; }

        [JsonProperty("otherOfferAccepted")]
        public bool OtherOfferAccepted { get; set; }

        [JsonProperty("isCompanyLet")]
        public bool IsCompanyLet { get; set; }
    }
}
