/*
 * Refit contract for reading a property's details and its dashboard, checking whether extras or
 * price may be edited, and posting marketing or rental price changes. Most reads pass a string in
 * the PbRequestOptionsHeader header along with the property id substituted into the route. The
 * sold-property read, the edit checks and the price updates send no such header. Every method
 * returns ApiResponse, so a non-success status code reaches the caller as data to inspect rather
 * than as a thrown exception.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Request;
using Dranono.Mobile.Services.Property.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.Property.Services.Interfaces
{
    public interface IPropertyService
    {
        /// <summary>
        /// The dashboard call takes no property id; the whole list comes from one request.
        /// </summary>
        [Get("/v1/dashboard")]
        Task<ApiResponse<DashboardResponseModel>> GetProperties([Header("PbRequestOptionsHeader")] string options);

        /// <summary>
        /// GetProperty uses a v1 route, while the preactive and active detail calls below use v2
        /// routes, and each returns a different model type.
        /// </summary>
        [Get("/v1/property/{propertyId}")]
        Task<ApiResponse<PropertyResponseModel>> GetProperty([Header("PbRequestOptionsHeader")] string options, int propertyId);

        [Get("/v2/Preactive/{propertyId}")]
        Task<ApiResponse<PropertyPreactiveResponseModel>> GetPreactivePropertyDetails([Header("PbRequestOptionsHeader")] string option, int propertyId);

        [Get("/v2/activeproperty/{propertyId}")]
        Task<ApiResponse<ActivePropertyResponseModel>> GetActivePropertyDetails([Header("PbRequestOptionsHeader")] string options, int propertyId);

        [Get("/api/soldproperty/{propertyId}")]
        Task<ApiResponse<SoldPropertyResponseModel>> GetSoldProperty(int propertyId);

        [Get("/api/Extra/{propertyId}")]
        Task<ApiResponse<string>> CanEditExtras(int propertyId);

        /// <summary>
        /// Unlike CanEditExtras, which returns plain text, this returns a typed CanEditPriceModel.
        /// </summary>
        [Get("/api/price/editable/{propertyId}")]
        Task<ApiResponse<CanEditPriceModel>> CanEditPrice(int propertyId);

        /// <summary>
        /// Both price updates send their request model as the body, and no property id appears in
        /// the route.
        /// </summary>
        [Post("/api/property/marketingprice")]
        Task<ApiResponse<string>> UpdateMrketingPrice([Body] ChangeMarketingPriceRequestModel request);

        [Post("/api/property/rentalprice")]
        Task<ApiResponse<string>> UpdateRentalPrice([Body] ChangeRentalPriceRequestModel request);
        
    }
}
