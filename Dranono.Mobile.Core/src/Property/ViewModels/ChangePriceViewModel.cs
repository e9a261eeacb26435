/*
 * View model for a screen that edits one property's advertised price, qualifier and, for lettings,
 * rent frequency. The constructor resolves services and builds a rate-limited update command gated
 * by CanUpdatePrice. OnPageAppearing copies SelectedProperty into editable state, and LoadPageData
 * asks the service whether editing is allowed. UpdatePrice records an analytics event and sends a
 * rental or sale request. On success it writes the values back into SelectedProperty, publishes a
 * refresh message and pops the page. SelectedProperty must be set before the page appears, because
 * OnPageAppearing reads it without a null check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using System.Threading.Tasks;
using Refit;
using Dranono.Mobile.Services.Property.Models.Request;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Domain.Interface;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Property; 
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Shared.Common.Attributes;
using Dranono.Mobile.Services.Common.Http.Extensions;

using Dranono.Mobile.Shared.Common.Helpers;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Services.Common.Formatters;

namespace Dranono.Mobile.Core.Property.ViewModels
{
    public class ChangePriceViewModel : BaseViewModel
    {
        readonly IPropertyService _propertyService;
        readonly IAppMessagingCenter _appMessagingCenter;
        readonly Style _selectedStyle;
        readonly Style _unselectedStyle;

        IPropertyModel _selectedProperty;
        int _minAdvertPrice;
        int _maxAdvertPrice;
        decimal _newPrice;
        string _rentFrequency;
        bool _displayWarning;
        bool _displayRangeError;
        bool _displayRangePercentageError;
        string _blockedReason;
        bool _isEditingDisabled;
        KeyValuePair<string, string> _priceQualifierItem;

        [WatchConnection]
        public Command UpdatePriceCommand { get; set; }

        public ChangePriceViewModel()
        {
            _propertyService = IoC.Container.Get<IPropertyService>();
            _appMessagingCenter = IoC.Container.Get<IAppMessagingCenter>();

            // The command must exist before the property assignments below, because the
            // PriceQualifierItem and RentFrequency setters call
            // UpdatePriceCommand.ChangeCanExecute and would throw on a null command.
            UpdatePriceCommand = RateLimitCommandWrapper.Create(
                () => UpdatePrice().HandleFault("UpdatePrice"),
                CanUpdatePrice);

            // Starts with the Guide qualifier; if the lookup lacks it, FirstOrDefault gives a
            // default pair, which CanUpdatePrice treats as no selection.
            PriceQualifierItem = EzieLookups.PriceQualifiers.FirstOrDefault(x => x.Value == PriceQualifier.Guide.ToString());
            RentFrequency = null;

            // The casts need these application resources to be Style instances.
            _selectedStyle = (Style)Xamarin.Forms.Application.Current.Resources["PrimaryButton"];
            _unselectedStyle = (Style)Xamarin.Forms.Application.Current.Resources["LowPriorityButton"];
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Overwrites shared application resources, so every view using these keys shows the
            // range option as selected and the single price option as unselected.
            Xamarin.Forms.Application.Current.Resources["PriceRangeStyle"] = _selectedStyle;
            Xamarin.Forms.Application.Current.Resources["SinglePriceStyle"] = _unselectedStyle;
        }

        public override void OnPageAppearing()
        {
            base.OnPageAppearing();

            // Weekly rent is converted to a monthly figure, so 300 weekly becomes 300 * 52 / 12 =
            // 1300. The shared model itself is changed, so the next appearance sees Monthly and
            // does not convert again.
            if (SelectedProperty.RentFrequency == Dranono.Mobile.Services.Offers.Enums.RentFrequency.Weekly)
            {
                SelectedProperty.MarketingPrice = SelectedProperty.MarketingPrice * 52 / 12;
                SelectedProperty.RentFrequency = Dranono.Mobile.Services.Offers.Enums.RentFrequency.Monthly;
                SelectedProperty.MarketPriceFormatted = IoC.Container.Get<IPriceFormatter>().From(SelectedProperty.MarketingPrice, SelectedProperty.RentFrequency);
            }

            // Both the current price and NewPrice come from MarketingPrice, so the ten percent
            // warning starts off false.
            NewPrice = SelectedProperty.MarketingPrice;
            MinAdvertPrice = SelectedProperty.MinAdvertPrice;
            MaxAdvertPrice = SelectedProperty.MaxAdvertPrice;
            PriceQualifierItem = EzieLookups.PriceQualifiers.FirstOrDefault(x => x.Value == SelectedProperty.PriceQualifier.ToString());
            var rentFrequency = SelectedProperty.RentFrequency;
            // Stores the enum name, or null for sales; CanUpdatePrice requires a non-null value
            // only for lettings.
            RentFrequency = rentFrequency.HasValue ? rentFrequency.ToString() : null;
        }

        protected override async Task<bool> LoadPageData()
        {
            MessageDialog.ShowLoadingDialog(string.Empty, MessageDialogMaskType.Black);

            try
            {
                var result = await _propertyService.CanEditPrice(SelectedProperty.Id);

                if (!result.IsSuccessStatusCode)
                {
                    ErrorHandler.HandleServiceException(result.FailedException(), "");
                    return false;
                }
                // A false Value means the price is locked. BlockedReason is assigned only in that
                // case, so an earlier reason is not cleared.
                IsEditingDisabled = !result.Content.Value;
                if (IsEditingDisabled) BlockedReason = result.Content.Reason;

                return true;
            }
            finally
            {
                MessageDialog.HideLoadingDialog();
            }
        }

        /// <summary>
        /// Recomputes all validation flags whenever either range bound changes. With Min 100000 and
        /// Max 115000, 115000 &gt; 110000.0 sets the percentage error, while the range error stays
        /// false because Min is below Max.
        /// </summary>
        void OnRangeChange()
        {
            DisplayWarning = ChangeIsMoreThanTenPercent();
            DisplayRangeError = MinAdvertPrice >= MaxAdvertPrice;
            // MinAdvertPrice * 1.1 is a double, so Max is cast to double for the comparison.
            DisplayRangePercentageError = (double)MaxAdvertPrice > MinAdvertPrice * 1.1;
            UpdatePriceCommand.ChangeCanExecute();
        }
        
        async Task UpdatePrice()
        {
            MessageDialog.ShowLoadingDialog(string.Empty, MessageDialogMaskType.Black);

            try
            {
                var propertyId = SelectedProperty.Id;
                // The event is recorded before the request, so it is logged even when the update
                // fails.
                TrackMarketingPriceUpdated(propertyId);

                ApiResponse<string> result;
                // Lettings send a rental request that carries RentFrequency; sales send a
                // marketing request without it.
                if (SelectedProperty.IsToLet)
                {
                    var request = new ChangeRentalPriceRequestModel
                    {
                        PropertyId = propertyId,
                        Rent = NewPrice,
                        PriceQualifier = PriceQualifierItem.Value,
                        RentFrequency = RentFrequency
                    };
                    result = await this.IndicateActivityDuringTask(_propertyService.UpdateRentalPrice(request));
                }
                else
                {
                    var request = new ChangeMarketingPriceRequestModel
                    {
                        PropertyId = propertyId,
                        Price = NewPrice,
                        PriceQualifier = PriceQualifierItem.Value
                    };
                    result = await this.IndicateActivityDuringTask(_propertyService.UpdateMrketingPrice(request));
                }

                // On failure the error is reported, SelectedProperty keeps its old values and the
                // page stays open.
                if (!result.IsSuccessStatusCode)
                {
                    ErrorHandler.HandleServiceException(result.FailedException(), "");
                    return;
                }

                // UpdateSelectedProperty always returns true here, so every successful response
                // pops the page and shows the toast.
                if (UpdateSelectedProperty())
                {
                    await Navigator.PopAsync();
                    MessageDialog.ShowToast("Price updated successfully");
                }
            }
            finally
            {
                MessageDialog.HideLoadingDialog();
            }
        }

        bool UpdateSelectedProperty()
        {
            SelectedProperty.MarketingPrice = NewPrice;
            // An unparsable qualifier falls back to Guide. A null or unparsable frequency becomes
            // null.
            SelectedProperty.PriceQualifier = Enum.TryParse(PriceQualifierItem.Value, out PriceQualifier priceValue) ? priceValue : PriceQualifier.Guide;
            SelectedProperty.RentFrequency = Enum.TryParse(RentFrequency, out RentFrequency rentFrequency) ? rentFrequency : (RentFrequency?)null;
            // Formats the price after MarketingPrice has been replaced, so the new price is shown.
            SelectedProperty.MarketPriceFormatted = FormatPrice();
            _appMessagingCenter.PublishRefreshMyPropertyMessage(this);

            return true;
        }

        /// <summary>
        /// Uses the current culture's currency format with no decimals, so 250000 might show as
        /// "£250,000". If the price is zero or negative and both bounds are non-zero, it returns a
        /// range such as "£200,000 - £220,000". Otherwise it returns an empty string.
        /// </summary>
        public string FormatPrice()
        {
            var culture = CultureInfo.CurrentCulture;
            if(SelectedProperty.MarketingPrice > 0)
            {
                return string.Format(culture, "{0:c0}", SelectedProperty.MarketingPrice);
            }
            else if(SelectedProperty.MinAdvertPrice != 0 && SelectedProperty.MaxAdvertPrice != 0)
            {
                return string.Format(culture, "{0:c0} - {1:c0}", SelectedProperty.MinAdvertPrice, SelectedProperty.MaxAdvertPrice)?.Trim();
            }
            return "";
        }

        void TrackMarketingPriceUpdated(int propertyId)
        {
            // RentFrequency is null for sales, and a Dictionary accepts null values.
            var eventProperties = new Dictionary<string, string>
            {
                { "PropertyId", propertyId.ToString() },
                { "NewPrice", NewPrice.ToString() },
                { "PriceQualifier", PriceQualifierItem.Value },
                { "RentFrequency", RentFrequency }
            };

            EventTracker.TrackEvent("MarketingPriceUpdated", eventProperties);
        }

        /// <summary>
        /// Compares NewPrice against a band of plus or minus ten percent around the stored price.
        /// For a current price of 200000 the band is 180000 to 220000 inclusive, so 220000 returns
        /// false and 220001 returns true. A missing property or a non-positive current price gives
        /// no warning.
        /// </summary>
        public bool ChangeIsMoreThanTenPercent()
        {
            if (SelectedProperty == null)
                return false;
            
            
            decimal currentPrice = this.SelectedProperty.MarketingPrice;

            if(currentPrice <= 0.0M) {
                return false;
            }
            
            decimal ten_percent = (currentPrice * 0.1M); //Work out 10% of the current price

            if(NewPrice > (currentPrice + ten_percent)) { return true; }
            if(NewPrice < (currentPrice - ten_percent)) { return true; }

            return false;
        }

        /// <summary>
        /// Enabled only when online, with a property, with a frequency for lettings, with a
        /// qualifier selected and with a non-zero NewPrice. At least one value must also differ
        /// from the stored one. Prices are compared in whole units, so 1000.40 and 1000.90 count as
        /// unchanged. A null Nullable RentFrequency gives "" from ToString, so sales compare ""
        /// with "".
        /// </summary>
        bool CanUpdatePrice() => IsOnline && SelectedProperty != null &&
            (!SelectedProperty.IsToLet || RentFrequency != null) &&
            ((Math.Truncate(NewPrice) != Math.Truncate(SelectedProperty.MarketingPrice)
            || (PriceQualifierItem.Value ?? "") != (SelectedProperty.PriceQualifier.ToString() ?? "")
            || (RentFrequency ?? "") != (SelectedProperty.RentFrequency.ToString() ?? ""))
            && NewPrice != 0
            && !PriceQualifierItem.Equals(default(KeyValuePair<string, string>)));

        public IPropertyModel SelectedProperty
        {
            get => _selectedProperty;
            // Setting the property does not refresh the editable fields; OnPageAppearing copies
            // them.
            set => this.RaiseAndUpdate(ref _selectedProperty, value);
        }

        public int MinAdvertPrice
        {
            get => _minAdvertPrice;
            set
            {
                // Each bound change re-runs OnRangeChange, which also refreshes the command's
                // enabled state.
                this.RaiseAndUpdate(ref _minAdvertPrice, value);
                OnRangeChange();
            }
        }

        public int MaxAdvertPrice
        {
            get => _maxAdvertPrice;
            set
            {
                this.RaiseAndUpdate(ref _maxAdvertPrice, value);
                OnRangeChange();
            }
        }
        public decimal NewPrice
        {
            get => _newPrice;
            set
            {
                this.RaiseAndUpdate(ref _newPrice, value);
                UpdatePriceCommand.ChangeCanExecute();
                // Changing the price updates only the ten percent warning; the range flags depend
                // on the bounds alone.
                DisplayWarning = ChangeIsMoreThanTenPercent();
            }
        }
        public string RentFrequency
        {
            get => _rentFrequency;
            set
            {
                this.RaiseAndUpdate(ref _rentFrequency, value);
                UpdatePriceCommand.ChangeCanExecute();
            }
        }
        public bool DisplayWarning
        {
            get => _displayWarning;
            set => this.RaiseAndUpdate(ref _displayWarning, value);
        }
        public bool DisplayRangeError
        {
            get => _displayRangeError;
            set => this.RaiseAndUpdate(ref _displayRangeError, value);
        }
        public bool DisplayRangePercentageError
        {
            get => _displayRangePercentageError;
            set => this.RaiseAndUpdate(ref _displayRangePercentageError, value);
        }
        public string BlockedReason
        {
            get => _blockedReason;
            set => this.RaiseAndUpdate(ref _blockedReason, value);
        }
        public bool IsEditingDisabled
        {
            get => _isEditingDisabled;
            set => this.RaiseAndUpdate(ref _isEditingDisabled, value);
        }
        public KeyValuePair<string, string> PriceQualifierItem
        {
            get => _priceQualifierItem;
            set
            {
                this.RaiseAndUpdate(ref _priceQualifierItem, value);
                // A new qualifier can be the only change, so the command's availability is
                // re-evaluated here.
                UpdatePriceCommand.ChangeCanExecute();
            }
        }
    }
}
