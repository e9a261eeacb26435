/*
 * Builds third party consent models from server entries for display. The public method passes
 * straight to a private mapper that converts each entry in turn. Each entry gets its key, flag and
 * display text copied, a full logo address, and a description text picked by its consent type.
 */
using System.Collections.Generic;
using System.Linq;
using Dranono.Mobile.Services.Account.Models.Domain;
using Dranono.Mobile.Services.Account.Models.Response;

namespace Dranono.Mobile.Services.Account.Models.Extensions
{
    public static class ThirdPartyConsentResponseModelExtensions
    {
        /// <summary>
        /// baseUrl is joined to each logo path by plain string concatenation, so any separating
        /// slash must come from one of the two parts.
        /// </summary>
        public static ThirdPartyConsentsModel MapToThirdPartyConsents(this IEnumerable<ThirdPartyConsentResponseModel> data, string baseUrl) =>
            MapResponseToThirdPartyConsents(data, baseUrl);

        private static ThirdPartyConsentsModel MapResponseToThirdPartyConsents(IEnumerable<ThirdPartyConsentResponseModel> data, string baseUrl) =>
            new ThirdPartyConsentsModel
            {
                ThirdPartyConsents =
                    data
                        .Select(c => MapResponseToThirdPartyConsent(c, baseUrl)).ToList()
            };

        private static ThirdPartyConsentModel MapResponseToThirdPartyConsent(ThirdPartyConsentResponseModel data, string baseUrl)
        {
            var model = new ThirdPartyConsentModel
            {
                ConsentKey = data.ConsentType,
                ConsentGiven = data.Consent,
                DisplayText = data.Description,
                LogoUrl = baseUrl + data.LogoUrl
            };

            // Reads the key just copied from ConsentType; two known types get longer texts, and
            // every other type, a null key included, gets the generic question built from the
            // display text.
            switch (model.ConsentKey)
            {
                case "AdvancedConveyancing":
                    model.Description = $"The {model.DisplayText} service has been designed to meet the complete conveyancing needs of thousands of Dranono customers. If you would like to take advantage of this service, please select if you would like to be contacted to discuss your conveyancing needs.";
                    break;
                case "MortgageAdviceBureau":
                    model.Description = $"Having a mortgage in place is an important part of buying a home, so we offer expert mortgage advice either face to face or by phone. Our advisers can search over 12,000 mortgages to find the right one for you. If selected, you have given consent for {model.DisplayText} to contact you to discuss your mortgage needs.";
                    break;
                default:
                    model.Description = $"Would you like {model.DisplayText} to contact you directly?";
                    break;
            }

            return model;
        }
    }
}
