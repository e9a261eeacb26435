/*
 * Builds the request bodies for saving consent changes from the app's consent models. Marketing
 * consents become option items, third party consents become an update request holding response
 * shaped entries, and privacy flags become a single update request. Both update requests set the
 * media text and name the area that asked for the update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranono.Mobile.Services.Account.Enums;
using Dranono.Mobile.Services.Account.Models.Domain;
using Dranono.Mobile.Services.Account.Models.Response;

namespace Dranono.Mobile.Services.Account.Models.Request
{
    public static class PrivacyConsentRequestHelper
    {
        private static readonly string MobileAppMediaType = "MobileApp";

        /// <summary>
        /// Reuses the response item type as the request item, the inverse of the mapping in
        /// MapToMarketingConsent.
        /// </summary>
        public static IList<MarketingOptionsItemResponseModel> MarketingOptionsRequestFrom(ICollection<ConsentModel> consents) =>
            consents.Select(c => new MarketingOptionsItemResponseModel
            {
                Key = c.ConsentKey,
                Label = c.DisplayText,
                Value = c.ConsentGiven
            }).ToList();

        public static UpdateThirdPartyConsentsRequestModel ThirdPartyConsentRequestFrom(IEnumerable<ThirdPartyConsentModel> consents, ConsentSourceTypes AreaRequestingUpdate)
        {
            var updatedConsents = consents.Select(c => new ThirdPartyConsentResponseModel
            {
                Consent = c.ConsentGiven,
                ConsentType = c.ConsentKey,
                Description = c.DisplayText,
                LogoUrl = c.LogoUrl
            }).ToList();

            return new UpdateThirdPartyConsentsRequestModel
            {
                ConsentSource = Enum.GetName(typeof(ConsentSourceTypes), AreaRequestingUpdate),
                Media = MobileAppMediaType,
                UpdatedConsents = updatedConsents
            };
        }

        public static UpdatePrivacyConsentRequestModel OtherConsentRequestFrom(PrivacyConsentModel consents, ConsentSourceTypes AreaRequestingUpdate) =>
            new UpdatePrivacyConsentRequestModel
            {
                HasAlertsOnMobile = consents.MyPurpleTextsConsent,
                SearchEmailAlert = consents.MyPropertyAlertsConsent,
                HasInvestmentConsent = consents.InvestmentConsent,
                Media = MobileAppMediaType,
                ConsentSource = Enum.GetName(typeof(ConsentSourceTypes), AreaRequestingUpdate)
            };
    }
}
