using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Property.ViewModels.Base;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Property;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Services.Property.Services;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Shared.Common.Helpers;

namespace Dranono.Mobile.Core.Property.ViewModels.PriceChange
{
    /// <summary>
    /// Property price change part 3 view model.
    /// </summary>
    public class PropertyPriceChangePart3ViewModel : BasePropertyPriceChangeViewModel
    {
        /// <summary>
        /// The price change request service.
        /// </summary>
        private readonly IPriceChangeRequestService _priceChangeRequestService;

        /// <summary>
        /// The local price increase text.
        /// </summary>
        private const string LocalPriceIncreaseText = "This is an increase of more than 10%, which could impact the ability to sell your property.";

        /// <summary>
        /// The local price decrease text.
        /// </summary>
        private const string LocalPriceDecreaseText = "This is a decrease of more than 10%, which could result in you making significantly less than your marketable value of your property.";

        #region Private values

        /// <summary>
        /// The flag to determin if the requested price was found.
        /// </summary>
        private bool _showRequestedPrice;

        /// <summary>
        /// The flag to determin if the requested qualifier was found.
        /// </summary>
        private bool _showRequestedQualifier;

        /// <summary>
        /// The requested price.
        /// </summary>
        private string _requestedPrice;

        /// <summary>
        /// The requested qualifier.
        /// </summary>
        private string _requestedQualifier;

        #endregion

        #region Commands

        /// <summary>
        /// Navigate to my property command.
        /// </summary>
        public IMvxCommand NavigateToMyPropertyCommand => new MvxAsyncCommand(this.NavigateToMyPropertyDashboard);

        #endregion

        #region Construcion.

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyPriceChangePart3ViewModel"/> class.
        /// </summary>
        /// <param name="priceChangeRequestService">The price change request service.</param>
        public PropertyPriceChangePart3ViewModel(IPriceChangeRequestService priceChangeRequestService)
        {
            this._priceChangeRequestService = priceChangeRequestService;
            this.PriceIncreaseText = LocalPriceIncreaseText;
            this.PriceDecreaseText = LocalPriceDecreaseText;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Initialize all request data and fields.
        /// </summary>
        /// <returns>Async task.</returns>
        public override async Task Initialize()
        {
            if (this.SelectedProperty != null)
            {
                this._messageDialog.ShowLoadingDialog(string.Empty);

                try
                {
                    var result = await this._priceChangeRequestService.GetPropertyPriceChangeRequestDetails(PriceChangeServiceOptionsHelper.UserTaskJson, this.SelectedProperty.Id);

                    if (!result.IsSuccessStatusCode)
                    {
                        ErrorHandler.HandleServiceException(result.FailedException());
                        return;
                    }

                    // Both flags are cleared only after a successful call. On failure they keep
                    // whatever values they had before.
                    this.ShowRequestedPrice = false;
                    this.ShowRequestedQualifier = false;

                    // The values are compared through their string forms, not directly.
                    if (result.Content.RequestedPrice.ToString() != result.Content.CurrentPrice.ToString())
                    {
                        this.ShowRequestedPrice = true;

                        var priceFormatter = IoC.Container.Get<IPriceFormatter>();
                        // No rent frequency is passed, so the price is formatted as a sale price.
                        this.RequestedPrice = priceFormatter.From(result.Content.RequestedPrice, default(RentFrequency?));

                        // The warning state is only set when the price differs, so a change to the
                        // qualifier alone shows no percentage warning.
                        this.SetPropertyPriceChangeStates(result.Content.CurrentPrice, result.Content.RequestedPrice);
                    }

                    if (result.Content.RequestedPriceQualifier.ToString() != result.Content.CurrentPriceQualifier.ToString())
                    {
                        this.ShowRequestedQualifier = true;
                        this.RequestedQualifier = result.Content.RequestedPriceQualifier.ToFriendly();
                    }
                }
                catch (Exception ex)
                {
                    ErrorHandler.HandleUnexpectedError(ex);
                }
                finally
                {
                    this._messageDialog.HideLoadingDialog();
                }
            }
        }

        #endregion

        #region Navigation

        /// <summary>
        /// Navigates to my property dashboard.
        /// </summary>
        /// <returns>Async task.</returns>
        private async Task NavigateToMyPropertyDashboard()
        {
            var parameters = new Dictionary<string, object>
            {
                { "SelectedProperty", this.SelectedProperty }
            };

            await this._navigationService.Navigate<MyPropertyViewModel>(parameters);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the requested price.
        /// </summary>
        public string RequestedPrice
        {
            get
            {
                return this._requestedPrice;
            }

            set
            {
                this.RaiseAndUpdate(ref this._requestedPrice, value);
            }
        }

        /// <summary>
        /// Gets or sets the requested qualifier.
        /// </summary>
        public string RequestedQualifier
        {
            get
            {
                return this._requestedQualifier;
            }

            set
            {
                this.RaiseAndUpdate(ref this._requestedQualifier, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the requested price should be visible.
        /// </summary>
        public bool ShowRequestedPrice
        {
            get
            {
                return this._showRequestedPrice;
            }

            set
            {
                this.RaiseAndUpdate(ref this._showRequestedPrice, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the requested qualifier should be shown.
        /// </summary>
        public bool ShowRequestedQualifier
        {
            get
            {
                return this._showRequestedQualifier;
            }

            set
            {
                this.RaiseAndUpdate(ref this._showRequestedQualifier, value);
            }
        }

        #endregion
    }
}
