using Dranono.Mobile.Services.Offers.Models.Response;
using Refit;
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Offers.Services.Interfaces
{
    /// <summary>
    /// Declares the v1 Refit client for paged offer lists, either for one property or for the
    /// offers the caller has made. Unlike IOfferService, it sends the options header, uses
    /// pageIndex, and sorts with ascending, which defaults to true.
    /// </summary>
    public interface IOffersServiceV3
    {
        /// <summary>
        /// With propertyId 5, pageIndex 0 and pageSize 20, the request is
        /// /v1/offers/byproperty?propertyId=5&amp;pageIndex=0&amp;pageSize=20 with an empty
        /// orderby.
        /// </summary>
        [Get("/v1/offers/byproperty?propertyId={propertyId}&pageIndex={pageIndex}&pageSize={pageSize}&orderby={orderBy}&ascending={ascending}")]
        Task<ApiResponse<PropertyOfferResponseModel>> GetOffers([Header("PbRequestOptionsHeader")] string options, int propertyId, int pageIndex, int pageSize, string orderBy = "", bool ascending = true);

        [Get("/v1/offers?pageIndex={pageIndex}&pageSize={pageSize}&orderby={orderBy}&ascending={ascending}")]
        Task<ApiResponse<PropertyOfferResponseModel>> GetOffersMade([Header("PbRequestOptionsHeader")] string options, int pageIndex, int pageSize, string orderBy = "", bool ascending = true);

    }
}
