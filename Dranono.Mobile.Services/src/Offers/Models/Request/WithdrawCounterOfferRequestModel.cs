/*
 * Adds nothing to BaseNegotiationRequestModel; only the type name sets this request apart.
 */
namespace Dranono.Mobile.Services.Offers.Models.Request
{
    public class WithdrawCounterOfferRequestModel : BaseNegotiationRequestModel
    {
    }
}
