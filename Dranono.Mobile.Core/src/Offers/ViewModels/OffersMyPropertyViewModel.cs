/*
 * Shows the offers on one of the user's properties. Initialize loads the property list and drops
 * those the rules service rates TooNew or Withdrawn. It then selects the property with the latest
 * LastActionDate and fetches its offers in pages of PageSize. Each offer is wrapped in a
 * PropertyOfferViewModel that maps its status to a pill. The user can switch property through a
 * selection screen, load further pages, or open a negotiation screen chosen by whether the
 * property is to let. Offer-updated and refresh messages only raise _refreshRequired, and the
 * reload happens the next time the view appears.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Extensions;
using Dranono.Mobile.Core.Common.Infrastructure.AppMessages;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Offers.Models.Domain;
using Dranono.Mobile.Services.Offers.Models.Response;
using Dranono.Mobile.Services.Offers.Services;
using Dranono.Mobile.Services.Offers.Services.Interfaces;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Shared;

namespace Dranono.Mobile.Core.Offers.ViewModels
{
    public class OffersMyPropertyViewModel : NativeBaseViewModel
    {
        /// <summary>
        /// Number of offers requested per page; GetOffers sends it with every call.
        /// </summary>
        private const int PageSize = 20;
        private readonly IPropertyService _propertyService;
        private readonly IOffersServiceV3 _offerService;
        private readonly IWorkFlowStepTypeRulesService _workFlowStepTypeRulesService;
        private readonly IOffersNavigationService _offersNavigationService;

        /// <summary>
        /// Last page requested, not the next one. GetOffers increments it before the call, so
        /// resetting it to 0 makes the next fetch ask for page 1.
        /// </summary>
        private int _pageNumber;
        /// <summary>
        /// Cleared at the start of each fetch and set only from a successful response, so
        /// LoadMoreData stops after a failed or final page.
        /// </summary>
        private bool _hasMorePages;
        /// <summary>
        /// Filtered, address-ordered properties from the last successful GetProperties; the source
        /// for both selection and the picker list.
        /// </summary>
        private readonly List<DashboardPropertyResponseModel> _properties = new List<DashboardPropertyResponseModel>();
        private DashboardPropertyResponseModel _selectedProperty;
        /// <summary>
        /// Set by messaging callbacks and consumed by ViewAppeared, so several messages in a row
        /// cause at most one reload.
        /// </summary>
        private bool _refreshRequired;

        /// <summary>
        /// Each read of the getter creates a new command instance, as do the other command
        /// properties below.
        /// </summary>
        public IMvxAsyncCommand SelectPropertyCommand
        {
            get
            {
                return new MvxAsyncCommand(ShowSelectProperty);
            }
        }

        public IMvxAsyncCommand LoadMoreDataCommand
        {
            get
            {
                return new MvxAsyncCommand(LoadMoreData);
            }
        }

        public IMvxAsyncCommand<PropertyOfferViewModel> SelectOfferCommand
        {
            get
            {
                return new MvxAsyncCommand<PropertyOfferViewModel>(SelectOffer);
            }
        }

        public OffersMyPropertyViewModel(IPropertyService propertyService, IOffersServiceV3 offersService,
            IWorkFlowStepTypeRulesService workFlowStepTypeRulesService, IOffersNavigationService offersNavigationService)
        {
            _propertyService = propertyService;
            _offerService = offersService;
            _workFlowStepTypeRulesService = workFlowStepTypeRulesService;
            _offersNavigationService = offersNavigationService;
        }
        
        /// <summary>
        /// Subscribes before loading, so offer updates that arrive during the first load still mark
        /// a refresh. The finally block sets the placeholders and clears busy state even when
        /// loading throws.
        /// </summary>
        public override async Task Initialize()
        {
            try
            {
                SubscribeToMessages();
                IsBusy = true;
                await GetProperties();
                if (_properties.Any())
                {
                    // The picker is offered only when there is a choice: one property gives false,
                    // two or more give true.
                    AllowPropertySelection = _properties.Count > 1;
                    // Opens on the most recently active property. For example, with property 3
                    // last acted on in March and property 7 in May, property 7 is selected.
                    await SelectProperty(_properties.OrderByDescending(x => x.LastActionDate).First().Id);
                }
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, EventAreaTypes.OffersStandard, $"{nameof(OffersMyPropertyViewModel)}.{nameof(Initialize)}", null, AppGlobals.ToDictionary());
            }
            finally
            {
                // With no usable properties the property placeholder is shown. Otherwise the
                // offers placeholder reflects whether the selected property returned any offers.
                if (!_properties.Any())
                {
                    ShowPropertyPlaceHolder = true;
                }
                else
                {
                    ShowOffersPlaceHolder = !Offers.Any();
                    ShowPropertyPlaceHolder = false;
                }

                IsBusy = false;
                _messageDialog.HideLoadingDialog();
            }
        }

        /// <summary>
        /// Replaces _properties only after a usable response. On a null response, or one with no
        /// content and a failure status, the earlier list is kept and any reported error is
        /// tracked.
        /// </summary>
        private async Task GetProperties()
        {
            var response = await _propertyService.GetProperties(PropertyServiceOptionsHelper.UserTaskJson);

            if (response == null || (response.Content == null && !response.IsSuccessStatusCode))
            {
                if (response?.Error != null)
                {
                    _eventTrackerService.TrackException(response.Error, EventAreaTypes.OffersStandard, $"{nameof(OffersMyPropertyViewModel)}.{nameof(GetProperties)}", "Response", AppGlobals.ToDictionary());
                }

                return;
            }
            _properties.Clear();
            // Sorting by Address here fixes the order shown in the property picker, since
            // ShowSelectProperty walks _properties as is.
            foreach (var property in response.Content.Properties.OrderBy(x => x.Address))
            {
                // The rules service decides from the last completed action, the to-let flag (null
                // counts as false) and the publish date. TooNew and Withdrawn properties are left
                // out; every other status is kept.
                switch (_workFlowStepTypeRulesService.Status(property.LastActionCompleted, property.ToLet.GetValueOrDefault(), property.PublishDate))
                {
                    case Services.Property.Enums.PropertyStatus.TooNew:
                        break;
                    case Services.Property.Enums.PropertyStatus.Withdrawn:
                        break;
                    default:
                        _properties.Add(property);
                        break;
                }
            }
        }

        /// <summary>
        /// Passes the current properties to the picker under the "Items" key and waits for its
        /// result. A cancelled or empty result (null) leaves the current selection and offers
        /// untouched.
        /// </summary>
        private async Task ShowSelectProperty()
        {
            var listItems = new List<PropertySelectionListItem>();
            foreach (var property in _properties)
            {
                listItems.Add(new PropertySelectionListItem(property));
            }

            var model = new Dictionary<string, object>
            {
                { "Items", listItems }
            };

            var result = await _navigationService.NavigateWithResult<PropertySelectionListViewModel>(model) as PropertySelectionListItem;
            if(result != null)
            {
                await SelectProperty(result.PropertyId);
            }
        }

        /// <summary>
        /// An id not found in _properties is ignored. Otherwise paging is reset, the header fields
        /// and pills are set, and the first page of offers is loaded.
        /// </summary>
        private async Task SelectProperty(int propertyId)
        {
            var selectedProperty = _properties.FirstOrDefault(x => x.Id == propertyId);
            if (selectedProperty != null)
            {
                // A fresh collection is assigned before fetching, so offers of the previously
                // selected property are not kept and appended to.
                Offers = new ObservableCollection<PropertyOfferViewModel>();
                _pageNumber = 0;
                _hasMorePages = false;
                ShowOffersPlaceHolder = false;
                _selectedProperty = selectedProperty;
                PropertyId = selectedProperty.Id;
                PropertyImageUrl = selectedProperty.PrimaryImageUrl;
                Address = selectedProperty.Address;
                

                SetPropertyPillStatus(selectedProperty);
                await GetOffers();
                ShowOffersPlaceHolder = !Offers.Any();
            }
        }

        /// <summary>
        /// Called by the list when it wants more rows; does nothing once the last page has been
        /// reached or a fetch has failed.
        /// </summary>
        private async Task LoadMoreData()
        {
            if (!_hasMorePages)
                return;

            await GetOffers();
        }

        /// <summary>
        /// Appends one page of offers for PropertyId to Offers. Offers must already hold a
        /// collection, which SelectProperty and RefreshOffers assign before calling.
        /// </summary>
        private async Task GetOffers()
        {
            try
            {
                IsBusy = true;

                _hasMorePages = false;

                // Incremented before the request, so a failed request still advances the page
                // counter; paging then stops because _hasMorePages stays false.
                _pageNumber++;

                var offersResult = await _offerService.GetOffers(AppGatewayOptionsHelper.UserTaskJson, PropertyId, _pageNumber, PageSize, "date", false);

                if (offersResult == null || (offersResult.Content == null && !offersResult.IsSuccessStatusCode))
                {
                    if (offersResult?.Error != null)
                    {
                        _eventTrackerService.TrackException(offersResult.Error, EventAreaTypes.OffersStandard, $"{nameof(OffersMyPropertyViewModel)}.{nameof(Initialize)}", "Response", AppGlobals.ToDictionary());
                    }

                    return;
                }

                // Example with 45 offers: page 1 returns 20 and page 2 returns 20, both with more
                // pages; page 3 returns 5 marked last, after which LoadMoreData does nothing.
                _hasMorePages = !offersResult.Content.PagingMetaData.IsLastPage;

                foreach (var offer in offersResult.Content.Offers)
                {
                    // Called on each offer model before it is wrapped for display.
                    offer.InitPreviousOfferHistory();

                    Offers.Add(new PropertyOfferViewModel(offer));
                }

            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, EventAreaTypes.OffersStandard, $"{nameof(OffersMyPropertyViewModel)}.{nameof(Initialize)}", null, AppGlobals.ToDictionary());
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Ignores a null item or one without an offer model. The tracking event is sent only after
        /// navigation has been awaited.
        /// </summary>
        private async Task SelectOffer(PropertyOfferViewModel selectedOfferViewModel)
        {
            if (selectedOfferViewModel == null || selectedOfferViewModel.Offer == null)
            {
                return;
            }

            Dictionary<string, string> trackingData = new Dictionary<string, string>
            {
                { "SalesChannel", SalesChannel.Outbound.ToString() }
            };
            
            // A null ToLet counts as false, so such properties open the sale negotiation rather
            // than the landlord one.
            if (_selectedProperty.ToLet.GetValueOrDefault())
            {
                await _offersNavigationService.NavigateToLandlordOfferNegotiation(selectedOfferViewModel.Offer.Id);
            }
            else
            {
                await _offersNavigationService.NavigateToOfferNegotiation(selectedOfferViewModel.Offer.Id);
            }
            
            _eventTrackerService.TrackEvent("OfferNegotiation_OffersMyProperty_WebView", trackingData);
        }

        private int _propertyId;
        public int PropertyId
        {
            get { return _propertyId; }
            set { RaiseAndUpdate(ref _propertyId, value); }
        }

        private string _propertyImageUrl;
        public string PropertyImageUrl
        {
            get { return _propertyImageUrl; }
            set { RaiseAndUpdate(ref _propertyImageUrl, value); }
        }

        private string _address;
        public string Address
        {
            get { return _address; }
            set { RaiseAndUpdate(ref _address, value); }
        }

        private IList<PropertyOfferViewModel> _offers;
        public IList<PropertyOfferViewModel> Offers
        {
            get { return _offers; }
            set { RaiseAndUpdate(ref _offers, value); }
        }

        private bool _allowPropertySelection;
        public bool AllowPropertySelection
        {
            get { return _allowPropertySelection; }
            set { RaiseAndUpdate(ref _allowPropertySelection, value); }
        }

        private StatusPillViewModel _primaryStatusPill;
        public StatusPillViewModel PrimaryStatusPill
        {
            get { return _primaryStatusPill; }
            set { RaiseAndUpdate(ref _primaryStatusPill, value); }
        }

        private StatusPillViewModel _secondaryStatusPill;
        public StatusPillViewModel SecondaryStatusPill
        {
            get { return _secondaryStatusPill; }
            set { RaiseAndUpdate(ref _secondaryStatusPill, value); }
        }

        /// <summary>
        /// Setting this to false also sets ShowPropertyList to true, so hiding the property
        /// placeholder always reveals the list.
        /// </summary>
        private bool _showPropertyPlaceHolder;
        public bool ShowPropertyPlaceHolder
        {
            get { return _showPropertyPlaceHolder; }
            set
            {
                if (value == false)
                {
                    ShowPropertyList = true;
                }
                RaiseAndUpdate(ref _showPropertyPlaceHolder, value);
            }
        }

        private bool _showOffersPlaceHolder;
        /// <summary>
        /// Setting this to true also clears the property placeholder, which in turn shows the
        /// property list; the two placeholders are not shown together through this setter.
        /// </summary>
        public bool ShowOffersPlaceHolder
        {
            get { return _showOffersPlaceHolder; }
            set
            {
                if (value == true)
                {
                    ShowPropertyPlaceHolder = false;
                }
                RaiseAndUpdate(ref _showOffersPlaceHolder, value);
            }
        }

        private bool _showPropertyList;
        public bool ShowPropertyList
        {
            get { return _showPropertyList; }
            set { RaiseAndUpdate(ref _showPropertyList, value); }
        }

        /// <summary>
        /// Both pills are derived by extension methods on the property model using the rules
        /// service; a null model leaves the current pills unchanged.
        /// </summary>
        private void SetPropertyPillStatus(DashboardPropertyResponseModel propertyModel)
        {
            if (propertyModel == null)
            {
                return;
            }

            PrimaryStatusPill = propertyModel.GetPrimaryPropertyStatusPill(_workFlowStepTypeRulesService);
            SecondaryStatusPill = propertyModel.GetSecondaryPropertyStatusPill(_workFlowStepTypeRulesService);
        }

        /// <summary>
        /// Both subscriptions only set the refresh flag instead of reloading, so no fetch runs
        /// while the view is not visible.
        /// </summary>
        private void SubscribeToMessages()
        {
            _appMessagingCenter.SubscribeToOfferUpdatedMessage(this, (msg) => { _refreshRequired = true; });
            _appMessagingCenter.SubscribeToRefreshOffersMessage(this, (msg) => { _refreshRequired = true; });
        }

        /// <summary>
        /// Drops all messaging subscriptions held by this view model once its view is destroyed, so
        /// callbacks stop setting the refresh flag.
        /// </summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);

            _appMessagingCenter.PurgeSubscriptionsForSubscriber(this);
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // The flag is cleared before the reload starts, so a message arriving during the fetch
            // triggers another reload on the next appearance.
            if (_refreshRequired)
            {
                _refreshRequired = false;
                RefreshOffers();
            }
        }

        /// <summary>
        /// Reloads offers for the current PropertyId from page 1. The property list, header fields
        /// and status pills are not fetched again.
        /// </summary>
        private async void RefreshOffers()
        {
            Offers = new ObservableCollection<PropertyOfferViewModel>();
            _pageNumber = 0;
            // Fired without awaiting, so ViewAppeared returns at once and the fetch continues on the
            // calling thread's context; Offers is replaced first so the fetched offers are added to
            // an empty list.
            await GetOffers();
            ShowOffersPlaceHolder = !Offers.Any();
        }
    }

    /// <summary>
    /// Pairs an offer model with its status pill for the offer list. The pill is worked out once in
    /// the constructor, so later changes to Offer or its Status do not update StatusPill.
    /// </summary>
    public class PropertyOfferViewModel
    {
        public PropertyOfferViewModel(PropertyOfferModel offer)
        {
            Offer = offer;
            StatusPill = SetStatus(offer);
        }

        public PropertyOfferModel Offer { get; set; }
        public StatusPillViewModel StatusPill { get; set; }

        private StatusPillViewModel SetStatus(PropertyOfferModel offer)
        {
            var statusText = GetStatusText(offer.Status);
            var statusColor = GetStatusColor(offer.Status);

            return new StatusPillViewModel
            {
                Text = statusText,
                Color = statusColor
            };
        }

        /// <summary>
        /// Several listing and offer outcomes collapse to the single label "Withdrawn". Any status
        /// not listed gives an empty string.
        /// </summary>
        private string GetStatusText(Services.Offers.Enums.OfferStatus status)
        {
            switch (status)
            {
                case Services.Offers.Enums.OfferStatus.Accepted:
                    return "Accepted";             
                case Services.Offers.Enums.OfferStatus.Rejected:
                    return "Declined";                 
                case Services.Offers.Enums.OfferStatus.New:
                    return "New offer";
                case Services.Offers.Enums.OfferStatus.ProvisionallyAccepted:
                    return "Provisionally accepted";
                case Services.Offers.Enums.OfferStatus.Amended:
                    return "Updated offer";
                case Services.Offers.Enums.OfferStatus.Retracted:
                    return "Withdrawn acceptance";
                case Services.Offers.Enums.OfferStatus.CounterOffer:
                    return "Counter-offer";
                case Services.Offers.Enums.OfferStatus.ListingSuspended:
                case Services.Offers.Enums.OfferStatus.ListingWithdrawn:
                case Services.Offers.Enums.OfferStatus.BackToMarket:
                case Services.Offers.Enums.OfferStatus.Denied:
                case Services.Offers.Enums.OfferStatus.Blacklisted:
                    return "Withdrawn";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Colours do not follow the text groups exactly. ListingSuspended reads "Withdrawn" but is
        /// Purple, like New and Amended, while the other "Withdrawn" statuses are White. Unlisted
        /// statuses give Invisible, matching their empty text.
        /// </summary>
        private StatusPillViewModelColor GetStatusColor(Services.Offers.Enums.OfferStatus status)
        {
            switch (status)
            {
                case Services.Offers.Enums.OfferStatus.New:
                    return StatusPillViewModelColor.Purple;
                case Services.Offers.Enums.OfferStatus.Rejected:
                    return StatusPillViewModelColor.White;
                case Services.Offers.Enums.OfferStatus.ProvisionallyAccepted:
                    return StatusPillViewModelColor.Grey;
                case Services.Offers.Enums.OfferStatus.ListingSuspended:
                case Services.Offers.Enums.OfferStatus.Amended:
                    return StatusPillViewModelColor.Purple;
                case Services.Offers.Enums.OfferStatus.CounterOffer:
                case Services.Offers.Enums.OfferStatus.ListingWithdrawn:
                case Services.Offers.Enums.OfferStatus.Retracted:
                case Services.Offers.Enums.OfferStatus.BackToMarket:
                case Services.Offers.Enums.OfferStatus.Denied:
                case Services.Offers.Enums.OfferStatus.Blacklisted:
                    return StatusPillViewModelColor.White;
                case Services.Offers.Enums.OfferStatus.Accepted:
                    return StatusPillViewModelColor.Green;
                default:
                    return StatusPillViewModelColor.Invisible;
            }
        }
    }
}
