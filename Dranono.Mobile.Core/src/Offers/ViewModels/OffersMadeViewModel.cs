/*
 * Drives the screen listing the offers the current user has made. It loads them page by page from
 * IOffersServiceV3 and wraps each one in a MadeOfferViewModel. Initialize clears the list and
 * fetches the first page, and the load-more command fetches the next page only while the last
 * response reported more pages. Offer-updated and refresh messages only set a flag, and the list
 * is rebuilt from page one the next time the view appears. Selecting an offer navigates by its Id,
 * to tenant negotiation for lettings or to manage offer otherwise, then records a tracking event.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.Infrastructure.AppMessages;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Offers.Models.Domain;
using Dranono.Mobile.Services.Offers.Models.Response;
using Dranono.Mobile.Services.Offers.Services.Interfaces;
using Dranono.Mobile.Shared;
using Refit;

namespace Dranono.Mobile.Core.Offers.ViewModels
{
    public class OffersMadeViewModel : NativeBaseViewModel
    {
        /// <summary>
        /// Number of offers requested per page.
        /// </summary>
        private const int PageSize = 20;
        private readonly IOffersServiceV3 _offersService;
        private readonly IOffersNavigationService _offersNavigationService;

        /// <summary>
        /// Starts at 0 and is incremented before each request, so the first request asks for page 1
        /// and the next for page 2. RefreshOffers sets it back to 0.
        /// </summary>
        private int _pageNumber;
        /// <summary>
        /// Reset to false before every request and set true only from a response's paging metadata,
        /// so a request that returns early stops further load-more calls.
        /// </summary>
        private bool _hasMorePages;
        /// <summary>
        /// Set by messages while the screen may be hidden, and consumed once in ViewAppeared.
        /// </summary>
        private bool _refreshRequired;
        private bool _showOffersMadeList;
        private bool _showOffersPlaceHolder;

        public IMvxAsyncCommand<MadeOfferViewModel> SelectOfferCommand => new MvxAsyncCommand<MadeOfferViewModel>(this.SelectOffer);
        public IMvxAsyncCommand LoadMoreDataCommand => new MvxAsyncCommand(this.LoadMoreData);
        private readonly ObservableCollection<MadeOfferViewModel> _offers = new ObservableCollection<MadeOfferViewModel>();
        public ObservableCollection<MadeOfferViewModel> Offers => this._offers;

        public bool ShowOffersMadeList
        {
            get {return this._showOffersMadeList;}
            set {RaiseAndUpdate(ref _showOffersMadeList, value);}
        }

        public bool ShowOffersPlaceHolder
        {
            get { return _showOffersPlaceHolder; }
            set { base.RaiseAndUpdate(ref _showOffersPlaceHolder, value); }
        }

        public OffersMadeViewModel(IOffersServiceV3 offersService, IOffersNavigationService offersNavigationService)
        {
            _offersService = offersService;
            _offersNavigationService = offersNavigationService;
        }

        /// <summary>
        /// Subscribes before fetching, so messages arriving during the load still mark the list for
        /// refresh. An exception is tracked, not rethrown, and IsBusy is cleared in finally. In
        /// that case the list flag stays true and the placeholder is untouched.
        /// </summary>
        public override async Task Initialize()
        {
            try
            {
                SubscribeToMessages();
                IsBusy = true;
                ShowOffersMadeList = true;
                Offers.Clear();
                await GetOffers();
                // One of placeholder and list ends up visible, never both: zero offers shows the
                // placeholder, and one or more shows the list.
                ShowOffersPlaceHolder = !Offers.Any();
                ShowOffersMadeList = Offers.Any();
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, EventAreaTypes.UnhandledException, "OffersMadeViewModel.Initialize", additionalData: AppGlobals.ToDictionary(true));
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Appends one page to Offers rather than replacing it. A caller wanting a fresh list must
        /// clear Offers and reset _pageNumber first, as RefreshOffers does.
        /// </summary>
        private async Task GetOffers()
        {
            try
            {
                IsBusy = true;
                _hasMorePages = false;
                _pageNumber++;

                var response = await _offersService.GetOffersMade(AppGatewayOptionsHelper.UserTaskJson, _pageNumber, PageSize, "date", false);
                // Returns early, with _hasMorePages still false, when there is no response at all
                // or when it has no content and a failed status. Any attached error is tracked
                // first.
                if (response == null || (response.Content == null && !response.IsSuccessStatusCode))
                {
                    if (response?.Error != null)
                    {
                        _eventTrackerService.TrackException(response.Error, EventAreaTypes.UnhandledException, "OffersMadeViewModel.Initialize", "Response", AppGlobals.ToDictionary(true));
                    }

                    return;
                }

                _hasMorePages = !response.Content.PagingMetaData.IsLastPage;
                foreach (var offer in response.Content.Offers)
                {
                    // Each offer is prepared with InitPreviousOfferHistory before wrapping,
                    // because the wrapper reads the model only once, in its constructor.
                    offer.InitPreviousOfferHistory();
                    var vm = new MadeOfferViewModel(offer);
                    Offers.Add(vm);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Does nothing until a completed page reports more to come, which also blocks it before
        /// Initialize has run.
        /// </summary>
        private async Task LoadMoreData()
        {
            if (!_hasMorePages)
            {
                return;
            }

            await GetOffers();
        }

        /// <summary>
        /// A null selection is ignored. Navigation is awaited before the tracking event, so the
        /// event is recorded only after navigation returns, and an exception from navigation skips
        /// it.
        /// </summary>
        private async Task SelectOffer(MadeOfferViewModel selectedItem)
        {
            if (selectedItem == null)
            {
                return;
            }

            var item = selectedItem.Offer;
            var trackingData = new System.Collections.Generic.Dictionary<string, string> {{"SalesChannel", SalesChannel.InfoDrive.ToString()}};
            
            if (item.Property.IsToLet)
            {
                await _offersNavigationService.NavigateToTenantOfferNegotiation(item.Id);
            }
            else
            {
                await _offersNavigationService.NavigateToManageOffer(item.Id);
            }

            _eventTrackerService.TrackEvent("ManageOffer_OffersMade_WebView", trackingData);
        }

        /// <summary>
        /// Both handlers only set _refreshRequired, so nothing reloads while the screen is hidden.
        /// </summary>
        private void SubscribeToMessages()
        {
            _appMessagingCenter.SubscribeToOfferUpdatedMessage(this, msg => { _refreshRequired = true; });
            _appMessagingCenter.SubscribeToRefreshOffersMessage(this, msg => { _refreshRequired = true; });
        }

        /// <summary>
        /// Purging on destroy stops the messaging center from calling back into this instance after
        /// the view is gone.
        /// </summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);
            _appMessagingCenter.PurgeSubscriptionsForSubscriber(this);
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // The flag is cleared before reloading, so a later appearance with no new messages
            // does not reload again.
            if (_refreshRequired)
            {
                _refreshRequired = false;
                RefreshOffers();
            }
        }

        /// <summary>
        /// async void means ViewAppeared does not wait for this, and an exception could not reach
        /// it, so the catch here is what contains a failed reload. It sets no IsBusy of its own;
        /// GetOffers does.
        /// </summary>
        private async void RefreshOffers()
        {
            try
            {
                // Clearing the list and resetting paging together makes the reload start again at
                // page 1 with no leftover rows.
                Offers.Clear();
                _pageNumber = 0;
                _hasMorePages = false;

                // The fetch is awaited on the calling thread so Offers is filled on the UI thread.
                await GetOffers();
                ShowOffersPlaceHolder = !Offers.Any();
                ShowOffersMadeList = Offers.Any();
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, EventAreaTypes.UnhandledException, "OffersMadeViewModel.RefreshOffers", additionalData: AppGlobals.ToDictionary(true));
            }
        }
    }
}
