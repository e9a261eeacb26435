using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Property.ViewModels.Base;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Property;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Services.Property.Models.Request;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.Property.Services;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Shared.Common.Attributes;
using Dranono.Mobile.Shared.Common.Helpers;

namespace Dranono.Mobile.Core.Property.ViewModels.PriceChange
{
    /// <summary>
    /// Property price change part 2 view model.
    /// </summary>
    public class PropertyPriceChangePart2ViewModel : BasePropertyPriceChangeViewModel
    {
        /// <summary>
        /// The price change request service.
        /// </summary>
        private readonly IPriceChangeRequestService _priceChangeRequestService;

        /// <summary>
        /// The local price increase text.
        /// </summary>
        private const string LocalPriceIncreaseText = "Note: this is an increase of more than 10 %, which could impact the ability to sell your property. Please confirm you are happy to continue with this price change request before proceeding, or decrease your new marketing price.";

        /// <summary>
        /// The local price decrease text.
        /// </summary>
        private const string LocalPriceDecreaseText = "Note: this is a decrease of more than 10%, which could result in you making significantly less than your marketable value of your property. Please confirm you are happy to continue with this price change request before proceeding, or increase your new marketing price.";

        #region Private values

        /// <summary>
        /// The currecnt marketing price.
        /// </summary>
        private string _currentMarketingPrice;

        /// <summary>
        /// The new marketing price.
        /// </summary>
        private string _newMarketingPrice;

        /// <summary>
        /// The price qualifier items.
        /// </summary>
        private IList<StringKeyValuePair> _priceQualifierItems;

        /// <summary>
        /// The selected price qualifier item.
        /// </summary>
        private StringKeyValuePair _selectedPriceQualifierItem;

        /// <summary>
        /// The flag to determin is a button sends is state.
        /// </summary>
        private bool _submitRequestButtonEnabled;

        /// <summary>
        /// A flag to determin if the seller is happy with price change confirmation.
        /// </summary>
        private bool _isHappyWithPriceChange;
        #endregion

        #region Commands

        /// <summary>
        /// Gets the submit request button command.
        /// </summary>
        [WatchConnection]
        public IMvxCommand SubmitRequestButtonCommand => new MvxAsyncCommand(this.UpdatePrice, this.CanUpdatePrice);

        #endregion

        #region Construcion.

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyPriceChangePart2ViewModel"/> class.
        /// </summary>
        /// <param name="priceChangeRequestService">The price change request service.</param>
        public PropertyPriceChangePart2ViewModel(IPriceChangeRequestService priceChangeRequestService)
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
        public override Task Initialize()
        {
            // The list is reset on every Initialize, so entries are never duplicated. It stays
            // empty when no property has been passed in.
            this.PriceQualifierItems = new List<StringKeyValuePair>();
            if (this.SelectedProperty != null)
            {
                foreach (var kvp in EzieLookups.PriceQualifiers)
                {
                    // The lookup is stored the other way round: the lookup value becomes Key and
                    // the lookup key becomes Value. Key is later parsed as the PriceQualifier enum
                    // and sent to the service.
                    var priceQualifierItem = new StringKeyValuePair
                    {
                        Key = kvp.Value,
                        Value = kvp.Key
                    };

                    this.PriceQualifierItems.Add(priceQualifierItem);
                }

                // If no lookup value matches the property's qualifier, this returns the default
                // pair and the selection gets null Key and Value.
                var selectedItem = EzieLookups.PriceQualifiers.FirstOrDefault(x =>
                    x.Value == this.SelectedProperty.PriceQualifier.ToString());

                this.SelectedPriceQualifierItem = new StringKeyValuePair
                {
                    Value = selectedItem.Key,
                    Key = selectedItem.Value
                };

                this.CurrentMarketingPrice = this.SelectedProperty.MarketPriceFormatted;
                // Starting the new price equal to the current one leaves submit disabled until the
                // seller changes something.
                this.NewMarketingPrice = this.CurrentMarketingPrice;
            }

            return base.Initialize();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Determine if we can update the price.
        /// </summary>
        /// <returns>True/False.</returns>
        private bool CanUpdatePrice()
        {
            if (this.SelectedProperty == null)
            {
                return false;
            }

            var newPrice = 0.0m;

            // An empty string is allowed to fall through with newPrice at zero, and the zero check
            // below rejects it. Text that fails to parse after the "£" is removed disables submit.
            if (!string.IsNullOrEmpty(this.NewMarketingPrice) && !decimal.TryParse(this.NewMarketingPrice.Replace("£", string.Empty), out newPrice))
            {
                return false;
            }

            // Only whole pounds are compared, so 250000.40 against 250000 counts as unchanged. A
            // qualifier change alone also counts as a change.
            var pricedChanged = decimal.Truncate(newPrice) != decimal.Truncate(this.SelectedProperty.MarketingPrice) ||
                                (this.SelectedPriceQualifierItem.Key ?? string.Empty) !=
                                (this.SelectedProperty.PriceQualifier.ToString() ?? string.Empty);

            var priceIsZero = newPrice == decimal.Zero;

            // The comparison is against a default KeyValuePair, not a StringKeyValuePair.
            var qualifierIsSet = !Equals(this.SelectedPriceQualifierItem, default(KeyValuePair<string, string>));

            var submitButtonConditionsMet = pricedChanged && !priceIsZero && qualifierIsSet;

            // When the over-10% warning is shown, the seller must tick the confirmation before
            // submitting.
            var sellerChangedPrice = !this.ShowPriceChangeWarning || (this.ShowPriceChangeWarning && this.IsHappyWithPriceChange);

            var enabled = submitButtonConditionsMet && sellerChangedPrice;

            // The result is also stored in a bindable property, so the button state follows each
            // setter that calls this method.
            this.SubmitRequestButtonEnabled = enabled;

            return enabled;
        }

        /// <summary>
        /// Updates the selected property price via the ezie service.
        /// </summary>
        /// <returns>Async task.</returns>
        private async Task UpdatePrice()
        {
            this._messageDialog.ShowLoadingDialog(string.Empty);

            try
            {
                // CanUpdatePrice has already checked that this parses. If parsing did fail,
                // requestedPrice would be 0.
                decimal.TryParse(this.NewMarketingPrice.Replace("£", string.Empty), out var requestedPrice);

                var requestModel = new PriceChangeRequestModel
                {
                    PropertyId = this.SelectedProperty.Id,
                    CurrentPrice = this.SelectedProperty.MarketingPrice,
                    RequestedPrice = requestedPrice,
                    CurrentPriceQualifier = this.SelectedProperty.PriceQualifier,
                    RequestedPriceQualifier = this.SelectedPriceQualifierItem.Key,
                };

                var result = await this._priceChangeRequestService.RequestPropertyPriceChange(PriceChangeServiceOptionsHelper.UserTaskJson, requestModel);

                // On a failed status the local property is left unchanged and no navigation
                // happens.
                if (!result.IsSuccessStatusCode)
                {
                    ErrorHandler.HandleServiceException(result.FailedException());
                    return;
                }

                // The local copy is updated only after the service accepts the request, so part 3
                // and the dashboard show the new values.
                var newPriceSaved = this.UpdateSelectedProperty(requestedPrice);
                if (newPriceSaved)
                {
                    var parameters = new Dictionary<string, object>
                    {
                        { "SelectedProperty", this.SelectedProperty }
                    };

                    this.TrackMarketingPriceUpdated(this.SelectedProperty.Id, requestedPrice);

                    await this._navigationService.Navigate("pba://property/pricechange/part3", parameters);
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

        /// <summary>
        /// Updates the selected property with the new price.
        /// </summary>
        /// <param name="newMarketingPrice">The new marketing price.</param>
        /// <returns>True/False.</returns>
        private bool UpdateSelectedProperty(decimal newMarketingPrice)
        {
            this.SelectedProperty.MarketingPrice = newMarketingPrice;
            // A qualifier key that is not a PriceQualifier name falls back to ExactPrice.
            this.SelectedProperty.PriceQualifier = !Enum.TryParse(this.SelectedPriceQualifierItem.Key, out PriceQualifier parsedPriceQualifier) ? PriceQualifier.ExactPrice : parsedPriceQualifier;
            this.SelectedProperty.MarketPriceFormatted = this.FormatPropertyPrice();

            return true;
        }

        /// <summary>
        /// Formats and returns the price for the given property.
        /// </summary>
        /// <returns>The formatted property price.</returns>
        private string FormatPropertyPrice()
        {
            var cultureInfo = CultureInfo.CurrentCulture;

            // A positive price is shown as currency with no decimals. Otherwise an advertised
            // min–max range is used, but only when both ends are non-zero.
            if (this.SelectedProperty.MarketingPrice > decimal.Zero)
            {
                return string.Format(cultureInfo, "{0:c0}", this.SelectedProperty.MarketingPrice);
            }

            if (this.SelectedProperty.MinAdvertPrice != 0 && this.SelectedProperty.MaxAdvertPrice != 0)
            {
                return string.Format(cultureInfo, "{0:c0} - {1:c0}", this.SelectedProperty.MinAdvertPrice, this.SelectedProperty.MaxAdvertPrice).Trim();
            }

            return string.Empty;
        }

        /// <summary>
        /// Tracks the marketing price updated event.
        /// </summary>
        /// <param name="propertyId">The identifier of the updated property.</param>
        /// <param name="updatedPrice">The new price of the updated property.</param>
        private void TrackMarketingPriceUpdated(int propertyId, decimal updatedPrice)
        {
            var eventProperties = new Dictionary<string, string>
            {
                { "PropertyId", propertyId.ToString() },
                { "NewPrice", updatedPrice.ToString() },
                { "PriceQualifier", this.SelectedPriceQualifierItem.Value }
            };

            this._eventTrackerService.TrackEvent("MarketingPriceUpdated", eventProperties);
        }

        /// <summary>
        /// Sets the warning ui state for when a price change is requested.
        /// </summary>
        private void SetWarningPriceUiStates()
        {
            // Text that is empty or does not parse leaves the previous warning state as it is,
            // instead of resetting it.
            if (string.IsNullOrEmpty(this.NewMarketingPrice) || !decimal.TryParse(this.NewMarketingPrice.Replace("£", string.Empty), out var newPrice))
            {
                return;
            }

            this.SetPropertyPriceChangeStates(this.SelectedProperty.MarketingPrice, newPrice);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the currecnt marketing price.
        /// </summary>
        public string CurrentMarketingPrice
        {
            get
            {
                return this._currentMarketingPrice;
            }

            set
            {
                this.RaiseAndUpdate(ref this._currentMarketingPrice, value);
            }
        }

        /// <summary>
        /// Gets or sets the new marketting price.
        /// </summary>
        public string NewMarketingPrice
        {
            get
            {
                return this._newMarketingPrice;
            }

            set
            {
                this.RaiseAndUpdate(ref this._newMarketingPrice, value);
                // The warning state must be updated before CanUpdatePrice, which reads
                // ShowPriceChangeWarning.
                this.SetWarningPriceUiStates();
                this.CanUpdatePrice();
            }
        }

        /// <summary>
        /// Gets or sets the list of price qualifier items.
        /// </summary>
        public IList<StringKeyValuePair> PriceQualifierItems
        {
            get
            {
                return this._priceQualifierItems;
            }

            set
            {
                this.RaiseAndUpdate(ref this._priceQualifierItems, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected price qualifier item.
        /// </summary>
        public StringKeyValuePair SelectedPriceQualifierItem
        {
            get
            {
                return this._selectedPriceQualifierItem;
            }

            set
            {
                this.RaiseAndUpdate(ref this._selectedPriceQualifierItem, value);
                this.CanUpdatePrice();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the submit request button is enabled.
        /// </summary>
        public bool SubmitRequestButtonEnabled
        {
            get
            {
                return this._submitRequestButtonEnabled;
            }

            set
            {
                this.RaiseAndUpdate(ref this._submitRequestButtonEnabled, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether seller is happy with the price change.
        /// </summary>
        public bool IsHappyWithPriceChange
        {
            get
            {
                return this._isHappyWithPriceChange;
            }

            set
            {
                this.RaiseAndUpdate(ref this._isHappyWithPriceChange, value);
                // The "select to continue" prompt is shown for as long as the confirmation is
                // unticked.
                this.ShowSelectToContinueWarning = !value;
                this.CanUpdatePrice();
            }
        }
        #endregion
    }
}
