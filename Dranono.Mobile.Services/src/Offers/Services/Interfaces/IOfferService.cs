using Dranono.Mobile.Services.Offers.Models.Response;
using Refit;
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Offers.Services.Interfaces
{
    /// <summary>
    /// Declares the Refit client for the paged offer lists (awaiting response, awaiting action,
    /// declined, accepted) and for unpaged fetches of all offers. The four paged calls share one
    /// query shape: page number and size, sort direction and sort field. Their defaults,
    /// descendingOrder false and orderBy empty, request ascending order with an empty orderby
    /// value.
    /// </summary>
    public interface IOfferService
    {
        /// <summary>
        /// GetOffersAwaitingResponse(2, 10) requests pageNumber=2 and pageSize=10, with the default
        /// direction and an empty orderby.
        /// </summary>
        [Get("/api/Offers/OffersAwaitingResponse?pageNumber={pageNumber}&pageSize={pageSize}&descending={descendingOrder}&orderby={orderBy}")]
        Task<ApiResponse<OfferPagingResponseModel>> GetOffersAwaitingResponse(int pageNumber, int pageSize, bool descendingOrder = false, string orderBy = "");

        /// <summary>
        /// Maps to the OffersAwaitingAction route even though the method is named
        /// GetOffersActionResponse.
        /// </summary>
        [Get("/api/Offers/OffersAwaitingAction?pageNumber={pageNumber}&pageSize={pageSize}&descending={descendingOrder}&orderby={orderBy}")]
        Task<ApiResponse<OfferPagingResponseModel>> GetOffersActionResponse(int pageNumber, int pageSize, bool descendingOrder = false, string orderBy = "");

        [Get("/api/Offers/OffersHistoryDeclined?pageNumber={pageNumber}&pageSize={pageSize}&descending={descendingOrder}&orderby={orderBy}")]
        Task<ApiResponse<OfferPagingResponseModel>> GetOffersDeclinedResponse(int pageNumber, int pageSize, bool descendingOrder = false, string orderBy = "");

        [Get("/api/Offers/OffersHistoryAccepted?pageNumber={pageNumber}&pageSize={pageSize}&descending={descendingOrder}&orderby={orderBy}")]
        Task<ApiResponse<OfferPagingResponseModel>> GetOffersAcceptedResponse(int pageNumber, int pageSize, bool descendingOrder = false, string orderBy = "");

        /// <summary>
        /// Overloaded by parameter count: this form sends no filter, and the next one adds
        /// propertyId to the same GetAll route.
        /// </summary>
        [Get("/api/offers/GetAll")]
        Task<ApiResponse<OffersResponseModel>> GetOffers();

        [Get("/api/offers/GetAll?propertyId={propertyId}")]
        Task<ApiResponse<OffersResponseModel>> GetOffers(int propertyId);
    }
}
