/*
 * Refit contract for consent settings: marketing consents, third-party consents and other privacy
 * consents, plus the privacy source. Each kind has a read and an update. Most calls send an
 * options string in the PbRequestOptionsHeader header. The third-party calls and GetPrivacySource
 * send no such header.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Account.Models.Request;
using Dranono.Mobile.Services.Account.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.Account.Services.Interfaces
{
    /// <summary>
    /// UpdateMarketingConsents always adds isMobileApp=true to the query and fills source from
    /// updateSource. Its body is a list of the item response type. The third-party update returns
    /// the updated consent list, while the other updates return a string body.
    /// </summary>
    public interface IPrivacyConsentService
    {
        // GET  api/v1/MarketingPreferences/UserHasSet
        [Get("/api/v1/MarketingPreferences/UserHasSet")]
        Task<ApiResponse<bool>> HasUserSetMarkingConsents([Header("PbRequestOptionsHeader")] string options);

        // GET /api/v1/MarketingPreferences
        [Get("/api/v1/MarketingPreferences")]
        Task<ApiResponse<MarketingConsentResponseModel>> GetMarketingConsents([Header("PbRequestOptionsHeader")] string options);

        // GET  api/ThirdPartyConsent/GetConsents
        [Get("/api/ThirdPartyConsent/GetConsents")]
        Task<ApiResponse<IEnumerable<ThirdPartyConsentResponseModel>>> GetThirdPartyConsents();

        // GET  v1/privacy
        [Get("/v1/privacy")]
        Task<ApiResponse<PrivacyConsentResponseModel>> GetOtherConsents([Header("PbRequestOptionsHeader")] string options);

        // GET  api/Customer/GetSource
        [Get("/api/Customer/GetSource")]
        Task<ApiResponse<string>> GetPrivacySource();

        // PUT  api/v1/MarketingPreferences
        [Put("/api/v1/MarketingPreferences?isMobileApp=true&source={updateSource}")]
        Task<ApiResponse<string>> UpdateMarketingConsents([Header("PbRequestOptionsHeader")] string options, [Body]IList<MarketingOptionsItemResponseModel> request, string updateSource);

        // POST api/ThirdPartyConsent/UpdateConsents
        [Post("/api/ThirdPartyConsent/UpdateConsents")]
        Task<ApiResponse<IEnumerable<ThirdPartyConsentResponseModel>>> UpdateThirdPartyConsents([Body] UpdateThirdPartyConsentsRequestModel request);

        // POST v1/privacy
        [Post("/v1/privacy")]
        Task<ApiResponse<string>> UpdateOtherConsents([Header("PbRequestOptionsHeader")] string options, [Body] UpdatePrivacyConsentRequestModel request);

    }
}
