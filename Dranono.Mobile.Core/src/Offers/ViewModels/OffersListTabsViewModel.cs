using System.Collections.Generic;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.ViewModels.Base;

namespace Dranono.Mobile.Core.Offers.ViewModels
{
    /// <summary>
    /// The tabs page is only reachable by a signed-in user.
    /// </summary>
    [LoginRequired]
    public class OffersListTabsViewModel : NativeTabViewModel
    {
        public OffersListTabsViewModel()
        {
            this.PageTitle = "Offers";
        }

        /// <summary>
        /// The list order fixes each tab's position and must stay in step with TabsIndexes.
        /// </summary>
        public override List<TabInfo> GetTabInfo()
        {
            return new List<TabInfo>
                   {
                       new TabInfo<OffersMyPropertyViewModel> { Title = "My property" },
                       new TabInfo<OffersMadeViewModel> { Title = "Offers I've made" }
                   };
        }

        public enum TabsIndexes
        {
            MyProperty = 0,
            OffersMade = 1,
            /// <summary>
            /// Aliases: Selling equals MyProperty (0) and Buying equals OffersMade (1).
            /// </summary>
            Selling = MyProperty,
            Buying = OffersMade,
        }
    }
}
