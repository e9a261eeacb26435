/*
 * Holds a tenant's standing on a property as read from JSON: whether an offer can be made, the
 * existing offer id if there is one, the last completed workflow step and an ownership flag.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Property.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.Tenants
{
    public class TenantModel
    {
        [JsonProperty("canMakeOffer")]
        public bool CanMakeOffer { get; set; }

        [JsonProperty("offerId")]
        public int? OfferId { get; set; }

        [JsonProperty("lastActionCompleted")]
        public WorkflowStepType LastActionCompleted { get; set; }

        [JsonProperty("isOwner")]
        public bool IsOwner { get; set; }
    }

}
