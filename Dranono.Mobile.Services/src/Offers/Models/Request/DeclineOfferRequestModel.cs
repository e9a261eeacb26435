/*
 * Decline request that adds nothing, so only the offer id, history id and comment are sent.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Offers.Models.Request
{
    public class DeclineOfferRequestModel : BaseNegotiationRequestModel
    {

    }
}
