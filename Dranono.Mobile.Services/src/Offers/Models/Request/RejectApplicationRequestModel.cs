/*
 * Rejection request that adds a paid-status flag to the base negotiation fields; the flag is false
 * when unset.
 */
using Newtonsoft.Json;
namespace Dranono.Mobile.Services.Offers.Models.Request
{
    public class RejectApplicationRequestModel : BaseNegotiationRequestModel
    {
        [JsonProperty("paidStatus")]
        public bool PaidStatus { get; set; }
    }
}
