using System.Threading.Tasks;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.SiteConfig;

namespace Dranono.Mobile.Core
{
    public static class ShareHelper
    {
        /// <summary>
        /// Opens the share sheet with the property's page on the website, built as the property
        /// details page builds it: BaseUrl + "property-to-rent/" or "property-for-sale/" + id.
        /// </summary>
        public static async Task SharePropertyUrlAsync(bool isToLet, int propertyId, string address)
        {
            var searchPath = isToLet ? "property-to-rent/" : "property-for-sale/";
            var propertyUrl = $"{IoC.Container.Get<ISiteConfig>().BaseUrl}{searchPath}{propertyId}";

            await IoC.Container.Get<IDeviceService>().OpenShare(propertyUrl, address);
        }
    }
}
