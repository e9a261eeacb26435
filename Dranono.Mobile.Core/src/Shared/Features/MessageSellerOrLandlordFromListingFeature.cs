using Dranono.Mobile.Services.Common.Services;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.SiteConfig.Interfaces;

namespace Dranono.Mobile.Shared.Features
{
    /// <summary>
    /// Whether a listing offers to message its seller or landlord; switched on by the remote
    /// config parameter of the same name.
    /// </summary>
    public class MessageSellerOrLandlordFromListingFeature : IAppFeature
    {
        public bool IsEnabled() => IoC.Container.Get<IFirebaseRemoteConfig>().GetBool("MessageSellerOrLandlordFromListing");
    }
}
