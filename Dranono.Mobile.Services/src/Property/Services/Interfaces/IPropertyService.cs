namespace Dranono.Mobile.Services.Property.Services.Interfaces
{
    using System.Threading.Tasks;
    using Refit;
    using Dranono.Mobile.Services.RefitInternalGenerated;
    using Dranono.Mobile.Services.Property.Models.Domain;
    using Dranono.Mobile.Services.Property.Models.Request;
    using Dranono.Mobile.Services.Property.Models.Response;
    using Dranono.Mobile.Services.Property.Services.Queries;

    public interface IPropertyService
    {
        /// <summary>
        /// To get property.
        /// </summary>
        /// <returns>The property.</returns>
        [Get("/property/api/properties")]
        Task<ApiResponse<DashboardResponseModel>> GetProperties([Header(PbApiHeaders.PbApiRequestHeader)] string options);

        /// <summary>
        /// To get property.
        /// </summary>
        /// <returns>The property.</returns>
        /// <param name="propertyId">Property identifier.</param>
        [Get("/property/api/properties/{propertyId}")]
        Task<ApiResponse<PropertyResponseModel>> GetProperty([Header(PbApiHeaders.PbApiRequestHeader)] string options, int propertyId);

        /// <summary>
        /// To get preactive property details.
        /// </summary>
        /// <returns>The preactive property details.</returns>
        /// <param name="option">Option.</param>
        /// <param name="propertyId">Property identifier.</param>
        [Get("/property/api/{propertyId}/preactive")]
        Task<ApiResponse<PropertyPreactiveResponseModel>> GetPreactivePropertyDetails([Header(PbApiHeaders.PbApiRequestHeader)] string option, int propertyId);

        /// <summary>
        /// To Get active property details.
        /// </summary>
        /// <returns>The active property details.</returns>
        /// <param name="options">Options.</param>
        /// <param name="propertyId">Property identifier.</param>
        [Get("/property/api/{propertyId}/active")]
        Task<ApiResponse<ActivePropertyResponseModel>> GetActivePropertyDetails([Header(PbApiHeaders.PbApiRequestHeader)] string options, int propertyId);

        /// <summary>
        /// Gets the sold property.
        /// </summary>
        /// <returns>The property activity.</returns>
        /// <param name="propertyId">Property identifier.</param>
        [Get("/property/api/{propertyId}/sold")]
        Task<ApiResponse<SoldPropertyResponseModel>> GetSoldProperty(int propertyId);

        /// <summary>
        /// Determines whether this instance can edit extras.
        /// </summary>
        /// <returns><c>true</c> if this instance can edit extras; otherwise, <c>false</c>.</returns>
        /// <param name="propertyId">Property identifier.</param>
        [Get("/property/api/{propertyId}/can-edit-upgrades")]
        Task<ApiResponse<string>> CanEditExtras(int propertyId);

        /// <summary>
        /// Determines whether this instance can edit price.
        /// </summary>
        /// <returns><c>true</c> if this instance can edit price; otherwise, <c>false</c>.</returns>
        /// <param name="propertyId">Property identifier.</param>
        [Get("/property/api/{propertyId}/can-edit-price")]
        Task<ApiResponse<CanEditPriceModel>> CanEditPrice(int propertyId);

        /// <summary>
        /// Updates the mrketing price.
        /// </summary>
        /// <returns>The mrketing price.</returns>
        /// <param name="request">Request.</param>
        [Post("/property/api/ChangeMarketingPrice")]
        Task<ApiResponse<string>> UpdateMrketingPrice(ChangeMarketingPriceRequestModel request);

        /// <summary>
        /// Updates the rental price.
        /// </summary>
        /// <returns>The rental price.</returns>
        /// <param name="request">Request.</param>
        [Post("/property/api/ChangeRentalPrice")]
        Task<ApiResponse<string>> UpdateRentalPrice(ChangeRentalPriceRequestModel request);
    }
}
