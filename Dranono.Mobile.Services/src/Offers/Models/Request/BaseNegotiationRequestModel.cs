/*
 * Shared base for the negotiation request bodies. It carries the offer id, an offer history id and
 * a free-text comment, each under a lowercase JSON key.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Offers.Models.Request
{
    public class BaseNegotiationRequestModel
    {
        [JsonProperty("offerId")]
        public int OfferId { get; set; }

        /// <summary>
        /// Both ids are plain ints, so if they are never set they are sent as 0 rather than left
        /// out.
        /// </summary>
        [JsonProperty("offerHistoryId")]
        public int OfferHistoryId { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

    }
}
