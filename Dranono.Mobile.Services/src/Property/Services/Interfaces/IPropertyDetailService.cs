namespace Dranono.Mobile.Services.Property.Services.Interfaces
{
    using System.Threading.Tasks;
    using Refit;
    using Dranono.Mobile.Services.RefitInternalGenerated;
    using Dranono.Mobile.Services.Property.Models.Response;

    /// <summary>
    /// Refit contract for property detail lookups. Each call yields an ApiResponse, so a
    /// non-success status is carried on the response for the caller to check. The property id is
    /// put into the route path.
    /// </summary>
    public interface IPropertyDetailService
    {
        /// <summary>
        /// To get property detail.
        /// </summary>
        /// <returns>The property detail.</returns>
        /// <param name="propertyId">Property identifier.</param>
        [Get("/search/api/propertyDetail/{propertyId}")]
        Task<ApiResponse<SearchPropertyDetailResponseModel>> GetPropertyDetail(int propertyId);

        /// <summary>
        /// To get property attributes.
        /// </summary>
        /// <returns>The property attributes.</returns>
        /// <param name="propertyId">Property identifier.</param>
        [Get("/search/api/getDescription/{propertyId}")]
        Task<ApiResponse<DescriptionViewModel>> GetPropertyAttributes(int propertyId);
    }
}
