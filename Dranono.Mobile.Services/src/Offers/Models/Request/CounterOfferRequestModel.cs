/*
 * Counter-offer request body: the inherited negotiation fields plus a new decimal amount.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Offers.Models.Request
{
    public class CounterOfferRequestModel : BaseNegotiationRequestModel
    {
        [JsonProperty("amount")]
        public decimal Amount { get; set; }
    }
}
