/*
 * Request body for accepting an offer: adds a continue-marketing flag and final terms text to the
 * inherited offer id, history id and comment.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Offers.Models.Request
{
    public class AcceptOfferRequestModel : BaseNegotiationRequestModel
    {
        [JsonProperty("continueMarketing")]
        public bool ContinueMarketing { get; set; }
        
        [JsonProperty("finalTerms")]
        public string FinalTerms { get; set; }
    }
}
