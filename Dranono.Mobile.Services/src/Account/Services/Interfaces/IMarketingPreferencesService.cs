/*
 * Refit contract that reads and updates marketing preferences through the broker API. Both calls
 * send the caller's options string in the PbRequestOptionsHeader header.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Account.Models.Request;
using Dranono.Mobile.Services.Account.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.Account.Services.Interfaces
{
    /// <summary>
    /// The GET takes the user id in the route and returns a list of preference models.
    /// </summary>
    public interface IMarketingPreferencesService
    {
        /// <summary>
        /// publicUserId fills the {publicUserId} route segment.
        /// </summary>
        [Get("/salesforce-broker-api/v1/marketingpreferences/{publicUserId}")]
        Task<ApiResponse<IList<MarketingPreferencesResponseModel>>> GetMarketingPreferences([Header("PbRequestOptionsHeader")] string options, string publicUserId);

        /// <summary>
        /// The route has no user id. The request model is sent as the PUT body, and the reply comes
        /// back as a string.
        /// </summary>
        [Put("/salesforce-broker-api/v1/marketingpreferences")]
        Task<ApiResponse<string>> UpdateMarketingPreferences([Header("PbRequestOptionsHeader")] string options, UpdatedMarketingPreferencesRequestModel request);
    }
}
