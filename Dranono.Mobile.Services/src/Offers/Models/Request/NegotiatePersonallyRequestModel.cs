/*
 * Request to negotiate personally; it sends only the inherited offer id, history id and comment.
 */
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Offers.Models.Request
{
    public class NegotiatePersonallyRequestModel : BaseNegotiationRequestModel
    {

    }
}
