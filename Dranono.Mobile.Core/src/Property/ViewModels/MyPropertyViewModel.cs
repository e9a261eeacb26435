/*
 * Backs the screen for one property the logged-in user owns, showing its price, address, image,
 * status pill and the assigned expert's contact card. Initialize first fetches the property over
 * the REST property service when PropertyId has been set, storing the mapped model in
 * SelectedProperty, then LoadData asks the GraphQL service for live details and fills every
 * display property and visibility flag from both sources. SelectedProperty is the state everything
 * shares: the display values, the status pill and each navigation command read from it. Once the
 * view exists, a refresh message re-runs LoadData, and that subscription is purged when the view
 * is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranono.Mobile.Core.Common.Extensions;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Messaging.ViewModels;
using Dranono.Mobile.Core.PropertySearch.ViewModels;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Messaging.Services;
using Dranono.Mobile.Services.Offers.Services;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Extensions;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Extensions;
using MvvmCross.Commands;

namespace Dranono.Mobile.Core.Property.ViewModels
{
    /// <summary>
    /// Only reachable by a logged-in user; the attribute is the only access rule applied here.
    /// </summary>
    [LoginRequired]
    public class MyPropertyViewModel : NativeBaseViewModel
    {
        /// <summary>
        /// Answers LoadData's detail query, which supplies days on market and the expert's contact
        /// data.
        /// </summary>
        private readonly IPropertyGraphQLService _propertyGraphQLService;
        /// <summary>
        /// Loads the property by id in GetSelectedPropertyData; its response is mapped into
        /// SelectedProperty.
        /// </summary>
        private readonly IPropertyService _propertyService;
        /// <summary>
        /// Passed to the response mapper and the status pill helper, which use it to interpret
        /// workflow steps.
        /// </summary>
        private readonly IWorkFlowStepTypeRulesService _workFlowStepTypeRulesService;

        private const string PropertyLoadErrorMessage = "Could not load property details, please try again";
        /// <summary>
        /// int.MinValue marks "no id given"; Initialize compares against it to decide whether to
        /// fetch the property.
        /// </summary>
        private int _propertyId = int.MinValue;
        /// <summary>
        /// Held privately rather than bound, since only CallOtherParty reads it; LoadData
        /// overwrites it on each run.
        /// </summary>
        private string _otherPartyPhoneNumber;
        private PropertyModel _selectedProperty;
        private StatusPillViewModel _statusPill;
        private string _daysListed;
        private string _marketPrice;
        private string _propertyAddress;
        private string _propertyImageUrl;
        private string _priceQualifier;
        private string _otherPartyName;
        private string _otherPartyDescription;
        private string _otherPartyImageUrl;
        private string _otherPartyInitials;
        private int _otherPartyUserId;
        private bool _showCallOtherParty;
        private bool _showChangePrice;
        private bool _showLpeCard;
        private bool _showPriceQualifier;

        /// <summary>
        /// The page title is fixed here, and the base loading indicator is turned off.
        /// </summary>
        public MyPropertyViewModel(IPropertyGraphQLService propertyGraphQLService, IWorkFlowStepTypeRulesService workFlowStepTypeRulesService, IPropertyService propertyService)
        {
            _propertyGraphQLService = propertyGraphQLService;
            _workFlowStepTypeRulesService = workFlowStepTypeRulesService;
            _propertyService = propertyService;
            PageTitle = "My Property";
            DisableLoadingIndicator = true;
        }

        /// <summary>
        /// Each of these command properties builds a new command instance on every read.
        /// </summary>
        public IMvxAsyncCommand ViewPerformanceReportCommand => new MvxAsyncCommand(ViewPerformanceReport);

        /// <summary>
        /// Enabled only while IsOnline is true; NavigateToChangePrice also does nothing in demo
        /// mode.
        /// </summary>
        public IMvxAsyncCommand ChangePriceCommand => new MvxAsyncCommand(NavigateToChangePrice, () => IsOnline);

        public IMvxAsyncCommand MessageOtherPartyCommand => new MvxAsyncCommand(MessageOtherParty);

        public IMvxCommand CallOtherPartyCommand => new MvxCommand(CallOtherParty);

        public IMvxAsyncCommand ShowAdvertCommand => new MvxAsyncCommand(ShowAdvert);

        /// <summary>
        /// If this stays at int.MinValue, Initialize skips the REST fetch and the screen depends on
        /// SelectedProperty already being set.
        /// </summary>
        public int PropertyId
        {
            get => _propertyId;
            set => RaiseAndUpdate(ref _propertyId, value);
        }

        public PropertyModel SelectedProperty
        {
            get => _selectedProperty;
            set => RaiseAndUpdate(ref _selectedProperty, value);
        }

        public StatusPillViewModel StatusPill
        {
            get => _statusPill;
            set => SetProperty(ref _statusPill, value);
        }

        public string DaysListed
        {
            get => _daysListed;
            set => SetProperty(ref _daysListed, value);
        }

        public string MarketPrice
        {
            get => _marketPrice;
            set => SetProperty(ref _marketPrice, value);
        }

        public string PropertyAddress
        {
            get => _propertyAddress;
            set => SetProperty(ref _propertyAddress, value);
        }

        public string PropertyImageUrl
        {
            get => _propertyImageUrl;
            set => SetProperty(ref _propertyImageUrl, value);
        }

        public string PriceQualifier
        {
            get => _priceQualifier;
            set => SetProperty(ref _priceQualifier, value);
        }

        public string OtherPartyName
        {
            get => _otherPartyName;
            set => SetProperty(ref _otherPartyName, value);
        }

        public string OtherPartyDescription
        {
            get => _otherPartyDescription;
            set => SetProperty(ref _otherPartyDescription, value);
        }

        public string OtherPartyImageUrl
        {
            get => _otherPartyImageUrl;
            set => SetProperty(ref _otherPartyImageUrl, value);
        }

        public string OtherPartyInitials
        {
            get => _otherPartyInitials;
            set => SetProperty(ref _otherPartyInitials, value);
        }

        public int OtherPartyUserId
        {
            get => _otherPartyUserId;
            set => SetProperty(ref _otherPartyUserId, value);
        }

        public bool ShowCallOtherParty
        {
            get =>  _showCallOtherParty;
            set => SetProperty(ref _showCallOtherParty, value);
        }

        public bool ShowChangePrice
        {
            get => _showChangePrice;
            set => SetProperty(ref _showChangePrice, value);
        }

        public bool ShowLpeCard
        {
            get => _showLpeCard;
            set => SetProperty(ref _showLpeCard, value);
        }

        public bool ShowPriceQualifier
        {
            get => _showPriceQualifier;
            set => SetProperty(ref _showPriceQualifier, value);
        }

        /// <summary>
        /// Subscribes here rather than in the constructor so refreshes are received only once the
        /// view exists.
        /// </summary>
        public override void ViewCreated()
        {
            base.ViewCreated();
            SetupSubscriptions();
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);
            // Removes the refresh handler so a destroyed view no longer triggers LoadData.
            _appMessagingCenter.PurgeSubscriptionsForSubscriber(this);
        }

        public override async Task Initialize()
        {
            // Must finish before LoadData, which returns early while SelectedProperty is null.
            if (PropertyId != int.MinValue)
            {
                await GetSelectedPropertyData();
            }
            
            // Runs even when the fetch above failed; with no property it returns at once, and its
            // finally clears the IsBusy set by the fetch.
            await LoadData();
        }

        private void SetupSubscriptions()
        {
            // Task.Run starts LoadData on the thread pool without awaiting it, so the messenger
            // callback returns straight away and a failure inside LoadData is handled by its own
            // catch.
            void Handler(MvvmCross.Plugin.Messenger.MvxMessage msg) =>
                Task.Run(async () => { await LoadData(); });

            _appMessagingCenter.SubscribeToRefreshMyPropertyMessage(this, Handler);
        }

        private async Task GetSelectedPropertyData()
        {
            try
            {
                // Not cleared here; LoadData, which Initialize always runs next, resets IsBusy in
                // its finally block.
                IsBusy = true;
                
                var response = await _propertyService.GetProperty(PropertyServiceOptionsHelper.UserTaskJson, PropertyId);

                // A failure is counted only when the response is missing or has neither content
                // nor a success status; in that case SelectedProperty keeps its old value and no
                // alert is shown.
                if (response == null || (response.Content == null && !response.IsSuccessStatusCode))
                {
                    if (response?.Error != null)
                    {
                        _eventTrackerService.TrackException(response.Error, EventAreaTypes.Property, "MyPropertyViewModel.Initialize", "Response", AppGlobals.ToDictionary());
                    }
                }
                else
                {
                    // The mapper returns a broader type, so the result is cast to PropertyModel
                    // before it is stored.
                    SelectedProperty = (PropertyModel)PropertyResponseModelExtensions.MapPropertyResponseToPropertyModel(_workFlowStepTypeRulesService, response.Content);
                }
                
            }
            catch (Exception e)
            {
                _eventTrackerService.TrackException(e, EventAreaTypes.Property, "MyPropertyViewModel.Initialize", "Response", AppGlobals.ToDictionary());
                // After the alert, Initialize still goes on to LoadData.
                _messageDialog.ErrorAlert(PropertyLoadErrorMessage, null);
            }
        }
        
        private async Task LoadData()
        {
            try
            {
                IsBusy = true;

                // Returning here still runs the finally block, so IsBusy is cleared even with no
                // property.
                if (SelectedProperty == null)
                {
                    return;
                }

                // Queries by the id of the mapped model, not by PropertyId, so a SelectedProperty
                // supplied some other way also works.
                var response = await _propertyGraphQLService.GetPropertyDetails(SelectedProperty.Id);

                // Same failure test as the REST fetch; the display values from a previous load
                // stay in place.
                if (response == null || (response.Content == null && !response.IsSuccessStatusCode))
                {
                    if (response?.Error != null)
                    {
                        _eventTrackerService.TrackException(response.Error, EventAreaTypes.Property, "MyPropertyViewModel.Initialize", "Response", AppGlobals.ToDictionary());
                    }
                    return;
                }

                // With no user in the payload nothing is updated and no error is shown.
                var user = response.Content.Data?.User;
                if (user == null)
                {
                    return;
                }

                // A null value gives an empty interpolation, so the label reads "Days listed: "
                // with no number.
                var daysOnMarket = user.Property?.DaysOnMarket;
                var expert = user.Property?.Expert;
                var forename = expert?.Contact?.Forename;
                var surname = expert?.Contact?.Surname;
                // A missing phone list leaves the number null. With no primary phone the number
                // stays null and is passed to the dialer as is.
                _otherPartyPhoneNumber = expert?.Phones?.FirstOrDefault(x => x.Primary)?.Number;
                // 0 stands for "no expert" and later hides the expert card through ShowLpeCard.
                OtherPartyUserId = expert?.UserId ?? 0;

                // The address, price, image and qualifier come from the REST-mapped
                // SelectedProperty, while the days listed and the contact come from this GraphQL
                // response.
                DaysListed = $"Days listed: {daysOnMarket}";
                PropertyAddress = SelectedProperty.Address;
                MarketPrice = SelectedProperty.MarketPriceFormatted;
                // Missing names interpolate as empty, so forename "Ann" with no surname gives "Ann
                // " and no expert at all gives a single space.
                OtherPartyName = $"{forename} {surname}";
                OtherPartyInitials = OtherPartyName.GetInitials();
                OtherPartyDescription = "Local Property Partner";
                PropertyImageUrl = SelectedProperty.ImageUrl;
                PriceQualifier = SelectedProperty.ExtendedPriceQualifier;

                // Both steps run only after SelectedProperty was checked for null above, since
                // SetupUIVisibility reads it without a check.
                SetPropertyStatus();
                SetupUIVisibility();
            }
            catch (Exception e)
            {
                // Any exception in the steps above ends up here, and the user sees the same load
                // error as for a failed fetch.
                _eventTrackerService.TrackException(e, EventAreaTypes.Property, "MyPropertyViewModel.Initialize", "Response", AppGlobals.ToDictionary());
                _messageDialog.ErrorAlert(PropertyLoadErrorMessage, null);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void SetupUIVisibility()
        {
            // The price can be changed only while the property is not sold or completed.
            ShowChangePrice = !SelectedProperty.IsSoldOrCompleted;
            ShowCallOtherParty = SelectedProperty.HasAccompaniedViewings;
            // Depends on LoadData having set OtherPartyUserId first.
            ShowLpeCard = OtherPartyUserId != 0;
            // The qualifier is shown only when its value is not zero.
            ShowPriceQualifier = SelectedProperty.PriceQualifier != 0;
        }

        private void SetPropertyStatus()
        {
            if (SelectedProperty == null)
            {
                return;
            }

            // Copies just the four fields the status pill helper reads into a SimplePropertyModel
            // so that helper can be reused for this screen.
            var property = new SimplePropertyModel
            {
                Id = SelectedProperty.Id,
                LastActionCompleted = SelectedProperty.LastActionCompleted,
                IsToLet = SelectedProperty.IsToLet,
                PublishDate = SelectedProperty.PublishDate
            };
            
            StatusPill = property.GetSinglePropertyStatusPill(_workFlowStepTypeRulesService);
        }

        private async Task ViewPerformanceReport()
        {
            _eventTrackerService.TrackEvent("MyProperty_ViewPerformanceReport");

            // Passes the current property and switches off multi-property selection, so the report
            // opens scoped to this one property.
            var navigationParameters = new Dictionary<string, object>
            {
                {"SelectedProperty", SelectedProperty},
                {"IsHomepage", false},
                {"DisableMultiplePropertySelection", true}
            };

            await _navigationService.Navigate<PerformanceReportViewModel>(navigationParameters);
        }

        private async Task MessageOtherParty()
        {
            _eventTrackerService.TrackEvent("MyProperty_MessageLpp");

            // Sends the expert's name and user id from the last LoadData run so the chat opens
            // with that contact.
            var navigationParameters = new Dictionary<string, object>
            {
                {"PropertyId", SelectedProperty.Id},
                {"PropertyAddress", SelectedProperty.Address},
                {"OtherPartyName", OtherPartyName},
                {"OtherPartyId",  OtherPartyUserId}
            };

            await _navigationService.Navigate<ChatViewModel>(navigationParameters);
        }

        private void CallOtherParty()
        {
            _eventTrackerService.TrackEvent("MyProperty_CallLpp");
            _deviceService.OpenPhoneDialer(_otherPartyPhoneNumber);
        }

        private async Task ShowAdvert()
        {
            // Does nothing until a property has been loaded.
            if (SelectedProperty == null)
            {
                return;
            }

            _eventTrackerService.TrackEvent("MyProperty_ViewAdvert");

            var navigationParameters = new Dictionary<string, object>
            {
                    {"PropertyId", SelectedProperty.Id}
            };

            await _navigationService.Navigate<PropertyDetailsViewModel>(navigationParameters);
        }

        private async Task NavigateToChangePrice()
        {
            // In demo mode the command returns silently, without tracking the event or navigating.
            if (AppGlobals.EnableDemoMode)
            {
                return;    
            }
            
            _eventTrackerService.TrackEvent("MyProperty_ChangePriceStarted");

            var navigationParameters = new Dictionary<string, object>
            {
                {"SelectedProperty", SelectedProperty}
            };

            await _navigationService.Navigate<ChangePriceViewModel>(navigationParameters);
        }
    }
}
