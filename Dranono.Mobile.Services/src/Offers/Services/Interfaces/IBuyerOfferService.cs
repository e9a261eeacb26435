/*
 * Declares the Refit client for a buyer's offer on a sale property. It reads the offer defaults
 * for a property, submits the offer, then attaches a lawyer, manages extra customers and updates
 * buyer details. Each call returns an ApiResponse, so a non-success status comes back inside the
 * response instead of being thrown.
 */
using Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation;
using Dranono.Mobile.Services.Offers.Models.Request;
using Dranono.Mobile.Services.Offers.Models.Response;
using System.Threading.Tasks;
using Refit;

namespace Dranono.Mobile.Services.Offers.Services.Interfaces
{
    public interface IBuyerOfferService
    {
        [Get("/api/buyerOffer/{propertyId}")]
        Task<ApiResponse<BuyerOfferResponseModel>> GetBuyerOfferDefaults(int propertyId);

        [Post("/api/buyerOffer")]
        Task<ApiResponse<string>> MakeOffer(MakeOfferRequestModel offerModel);

        [Post("/api/offerlawyer")]
        Task<ApiResponse<string>> SetOfferLawyer(BuyerOfferResponseModel.SetOfferLawyer offerLawyer);

        [Post("/api/OfferAdditionalCustomer")]
        Task<ApiResponse<string>> OfferAddAdditionalCustomer(OfferAdditionalCustomer additionalCustomer);

        [Patch("/api/OfferAdditionalCustomer")]
        Task<ApiResponse<string>> OfferUpdateAdditionalCustomer(OfferAdditionalCustomer additionalCustomer);

        /// <summary>
        /// The same OfferAdditionalCustomer model goes by POST, PATCH and DELETE to one route;
        /// [Body] puts it in the DELETE request body.
        /// </summary>
        [Delete("/api/OfferAdditionalCustomer")]
        Task<ApiResponse<string>> OfferRemoveAdditionalCustomer([Body] OfferAdditionalCustomer additionalCustomer);

        [Post("/api/buyerdetail")]
        Task<ApiResponse<string>> UpdateBuyerDetails(BuyerAdditionalDetailsModel model);
    }
}
