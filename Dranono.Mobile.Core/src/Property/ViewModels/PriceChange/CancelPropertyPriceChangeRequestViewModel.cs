namespace Dranono.Mobile.Core.Property.ViewModels.PriceChange
{
    using System.Threading.Tasks;
    using MvvmCross.Commands;
    using Dranono.Mobile.Core.Common.ViewModels.Base;

    /// <summary>
    /// Cancel Price change view model.
    /// </summary>
    public class CancelPropertyPriceChangeRequestViewModel : NativeBaseViewModel
    {
        /// <summary>
        /// Navigates to existing price change request command.
        /// </summary>
        public IMvxCommand NavigateToPriceChangeRequestCommand => new MvxAsyncCommand(NavigateToExistingPriceChangeRequest);

        /// <summary>
        /// Confirms the price change cancellation.
        /// </summary>
        public IMvxCommand ConfirmCancelPriceChangeRequestCommand => new MvxAsyncCommand(ConfirmPriceChangeCancellation);

        /// <summary>
        /// Navigates to existing price change request.
        /// </summary>
        /// <returns>Async task.</returns>
        private Task NavigateToExistingPriceChangeRequest()
        {
            // Steps back one view, to the existing request screen this one was opened from,
            // without sending anything.
            this._navigationService.GoBackView(1);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Confirms the price change cancellation.
        /// </summary>
        /// <returns>Async task.</returns>
        private Task ConfirmPriceChangeCancellation()
        {
            // Steps back two views, past the existing request screen as well. No cancel call is
            // made here, so the request's state is unchanged by this command.
            this._navigationService.GoBackView(2);

            return Task.CompletedTask;
        }
    }
}
