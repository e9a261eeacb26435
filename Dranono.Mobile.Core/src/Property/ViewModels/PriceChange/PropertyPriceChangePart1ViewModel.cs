using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Property.ViewModels.Base;

namespace Dranono.Mobile.Core.Property.ViewModels.PriceChange
{
    /// <summary>
    /// Property price change part 1 view model.
    /// </summary>
    public class PropertyPriceChangePart1ViewModel : BasePropertyPriceChangeViewModel
    {
        /// <summary>
        /// Continue button command.
        /// </summary>
        public IMvxCommand ContinueCommand => new MvxAsyncCommand(this.HandleContinue);

        /// <summary>
        /// Handles the continue navigation.
        /// </summary>
        /// <returns>Async task.</returns>
        private async Task HandleContinue()
        {
            // Only the selected property is passed on; part 2 builds its form from it.
            var parameters = new Dictionary<string, object>
            {
                { "SelectedProperty", this.SelectedProperty }
            };
            await this._navigationService.Navigate("pba://property/pricechange/part2", parameters);
        }
    }
}
