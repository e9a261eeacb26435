/*
 * Third party consent with a logo address, and a list wrapper for them.
 */
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Account.Models.Domain
{
    public class ThirdPartyConsentModel : ConsentModel
    {
        public string LogoUrl { get; set; }

        /// <summary>
        /// Hides the base copy; both clone the runtime type, and this one just returns it typed.
        /// </summary>
        public new ThirdPartyConsentModel ShallowCopy()
        {
            return (ThirdPartyConsentModel)MemberwiseClone();
        }
    }

    public class ThirdPartyConsentsModel
    {
        public IEnumerable<ThirdPartyConsentModel> ThirdPartyConsents { get; set; }
    }
}
