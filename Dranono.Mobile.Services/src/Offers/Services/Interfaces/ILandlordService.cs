/*
 * Extends the lettings client with the landlord's replies to a tenant's offer: accept, counter,
 * decline, reject the application, withdraw an acceptance or counter-offer, or pass to an expert.
 * Every call sends the options string in PbRequestOptionsHeader and puts the offer id in the path.
 * A client built from this interface also carries every inherited ILettingsService read.
 */
using Dranono.Mobile.Services.Offers.Models.Request;
using Dranono.Mobile.Services.Offers.Models.Request.Landlord;
using Refit;
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Offers.Services.Interfaces
{
    public interface ILandlordService : ILettingsService
    {
        /// <summary>
        /// Takes both ids from the path and sends no body; offerId 12 and offerHistoryId 3 post to
        /// /Landlord/ExpertNegotiate/Post/12/3.
        /// </summary>
        [Post("/Landlord/ExpertNegotiate/Post/{offerId}/{offerHistoryId}")]
        Task<ApiResponse<string>> ExpertNegotiate([Header("PbRequestOptionsHeader")] string options, int offerId, int offerHistoryId);

        [Post("/Landlord/Negotiation/AcceptOffer/{offerId}")]
        Task<ApiResponse<string>> AcceptOffer([Header("PbRequestOptionsHeader")] string options, [Body] AcceptOfferRequestModel model, int offerId);

        /// <summary>
        /// The route is CounterOffer and the body is the landlord's counter-offer input; the offer
        /// id comes from the path, not the body.
        /// </summary>
        [Post("/Landlord/Negotiation/CounterOffer/{offerId}")]
        Task<ApiResponse<string>> DeclineAndNegotiateOffer([Header("PbRequestOptionsHeader")] string options, [Body] LandlordCounterOfferInputModel model, int offerId);

        [Post("/Landlord/Negotiation/DeclineOffer/{offerId}")]
        Task<ApiResponse<string>> DeclineOffer([Header("PbRequestOptionsHeader")] string options, [Body] DeclineOfferRequestModel model, int offerId);

        [Post("/Landlord/Negotiation/RejectApplication/{offerId}")]
        Task<ApiResponse<string>> RejectApplication([Header("PbRequestOptionsHeader")] string options, [Body] RejectApplicationRequestModel model, int offerId);

        [Post("/Landlord/Negotiation/WithdrawAcceptance/{offerId}")]
        Task<ApiResponse<string>> WithdrawAcceptance([Header("PbRequestOptionsHeader")] string options, [Body] WithdrawOfferAcceptanceRequestModel model, int offerId);

        [Post("/Landlord/Negotiation/WithdrawCounterOffer/{offerId}")]
        Task<ApiResponse<string>> WithdrawCounterOffer([Header("PbRequestOptionsHeader")] string options, [Body] WithdrawCounterOfferRequestModel model, int offerId);
    }
}
