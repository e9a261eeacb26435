namespace Dranono.Mobile.Core.Property.ViewModels.PriceChange
{
    using System.Threading.Tasks;
    using MvvmCross.Commands;
    using Dranono.Mobile.Core.Common.ViewModels.Base;

    /// <summary>
    /// Unable to submit price change request view model.
    /// </summary>
    public class UnableToSubmitPriceChangeRequestViewModel : NativeBaseViewModel
    {
        /// <summary>
        /// Navigates to offers command.
        /// </summary>
        public IMvxCommand NavigateToOffersCommand => new MvxAsyncCommand(this.NavigateToOffers);

        /// <summary>
        /// Navigates to offers.
        /// </summary>
        /// <returns>Async task.</returns>
        private async Task NavigateToOffers()
        {
            // These two screens are removed from the back stack, so going back from Offers skips
            // this flow.
            this._navigationService.UpdateBackStack(typeof(UnableToSubmitPriceChangeRequestViewModel));
            this._navigationService.UpdateBackStack(typeof(MyPropertyViewModel));
            await this._navigationService.Navigate<Offers.ViewModels.OffersListTabsViewModel>();
        }
    }
}
