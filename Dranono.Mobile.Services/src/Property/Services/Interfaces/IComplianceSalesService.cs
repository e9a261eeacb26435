/*
 * Refit contract for the compliance API. Each method issues a GET for one property id and returns
 * a boolean answer wrapped in ApiResponse. The options string travels as a request header named by
 * HttpRequestOptionKeys.HttpRequestOptions. The propertyId argument fills the {propertyId} route
 * segment.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.RefitInternalGenerated;
using Refit;

namespace Dranono.Mobile.Services.Property.Services.Interfaces
{
    /// <summary>
    /// These headers are added to every request from this interface, including the GETs.
    /// </summary>
    [Headers(
        "X-PB-Idempotent: true",
        "Accept: application/json",
        "content-type: application/json"
    )]
    public interface IComplianceSalesService
    {
        #region PropertyRegionCheck

        /// <summary>
        /// Because the result is wrapped in ApiResponse, Refit reports a non-success status through
        /// the response object instead of throwing.
        /// </summary>
        [Get(
            "/1/property/regioncheck/{propertyId}")]
        Task<ApiResponse<bool>> GetPropertyRegionCheckResult(
            [Header(HttpRequestOptionKeys.HttpRequestOptions)] string options,
            int propertyId);

        #endregion

        #region CustomerDetailsConfirmationRequired

        /// <summary>
        /// Same pattern as the region check, on the confirmation-required route.
        /// </summary>
        [Get(
            "/1/confirmationrequired/{propertyId}")]
        Task<ApiResponse<bool>> GetCustomerDetailsConfirmationRequired(
            [Header(HttpRequestOptionKeys.HttpRequestOptions)] string options,
            int propertyId);

        #endregion

        #region PropertyComplianceCheck

        /// <summary>
        /// Same pattern again, on the compliance route.
        /// </summary>
        [Get(
            "/1/compliance/{propertyId}")]
        Task<ApiResponse<bool>> GetPropertyComplianceRecordExists(
            [Header(HttpRequestOptionKeys.HttpRequestOptions)] string options,
            int propertyId);

        #endregion
    }
}
