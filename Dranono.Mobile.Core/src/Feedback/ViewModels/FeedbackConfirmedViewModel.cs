/*
 * Drives the screen shown after feedback on a viewing is confirmed, offering four next steps: view
 * the listing, arrange another viewing, make or manage an offer, or return to the feedback list.
 * The viewing and offer actions share one flow. They load the property detail into
 * SelectedProperty if it is not already set, build _salesTrackingData from it, stop with an alert
 * if the closing date has passed, then navigate. Offer handling asks the offer service for
 * existing offers and opens either a new-offer screen or an existing negotiation. The listing,
 * viewing and offer commands are enabled only while FeedbackResponse carries a positive property
 * id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Appointments.ViewModels.Helpers;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.PropertySearch.ViewModels;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Feedback.Models.Response;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Extensions;
using Dranono.Mobile.Services.Offers.Models.Domain;
using Dranono.Mobile.Services.Offers.Models.Response;
using Dranono.Mobile.Services.Offers.Services.Interfaces;
using Dranono.Mobile.Services.Property.Extensions;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Services.PropertySearch.Models.Domain;
using Dranono.Mobile.Shared;

namespace Dranono.Mobile.Core.Feedback.ViewModels
{
    public class FeedbackConfirmedViewModel : NativeBaseViewModel
    {
        private readonly IPropertyDetailService _propertyDetailService;
        private readonly IOfferService _offerService;
        private readonly IOffersNavigationService _offersNavigationService;
        private readonly IViewingNavigator _viewingNavigator;
        
        /// <summary>
        /// Sales-channel payload for the navigation tracking events. SetNavigationData fills it, so
        /// it stays null until MakeAnOffer or ArrangeAnotherViewing has reached that step.
        /// </summary>
        private Dictionary<string, string> _salesTrackingData;
        private const string SalesChannelKey = "SalesChannel";
        private const string ClosingDateText = "There was a closing date set against this property which has now passed and offers are currently being reviewed. At this stage, no further viewings can be arranged or offers submitted.";
        private const string ClosingDateTitleText = "Passed Closing Date";

        /// <summary>
        /// Each read of these properties builds a new command. The enable check reads
        /// FeedbackResponse at that moment, so these three actions stay disabled until a response
        /// with a positive property id is assigned.
        /// </summary>
        public IMvxAsyncCommand ArrangeAnotherViewingCommand => new MvxAsyncCommand(ArrangeAnotherViewing, IsFeedbackResponseValid);
        public IMvxAsyncCommand MakeAnOfferCommand => new MvxAsyncCommand(MakeAnOffer, IsFeedbackResponseValid);
        public IMvxAsyncCommand ViewPropertyListingCommand => new MvxAsyncCommand(ViewPropertyListing, IsFeedbackResponseValid);
        /// <summary>
        /// Finishing has no enable check, since ReturnToFeedbackList reads FeedbackResponse only
        /// through null-conditional lookups.
        /// </summary>
        public IMvxAsyncCommand FinishCommand => new MvxAsyncCommand(ReturnToFeedbackList);
        /// <summary>
        /// Cached property detail. When it is null, the viewing and offer actions fetch it through
        /// SetPropertyData, and once set it is reused on later taps.
        /// </summary>
        public SearchPropertyDetail SelectedProperty { get; set; }
        public FeedbackResponseModel FeedbackResponse { get; set; }

        public FeedbackConfirmedViewModel(IPropertyDetailService propertyDetailService,
            IOfferService offerService,
            IOffersNavigationService offersNavigationService,
            IViewingNavigator viewingNavigator)
        {
            PageTitle = "Thank you";
            _propertyDetailService = propertyDetailService;
            _offerService = offerService;
            _offersNavigationService = offersNavigationService;
            _viewingNavigator = viewingNavigator;
        }

        public override void ViewAppeared()
        {
            // On iOS the feedback entry screen is taken out of the navigation back stack when this
            // screen appears.
            if (_deviceService.IsiOS())
            {
                _navigationService.RemoveFromBackStack(typeof(LeaveFeedbackEntryViewModel));
            }

            // Runs on every appearance and tells subscribers through the messaging center to
            // refresh feedback.
            _appMessagingCenter.PublishRefreshFeedbackMessage(this);
        }
        
        private async Task ViewPropertyListing()
        {
            // The id is null if FeedbackResponse or its property is missing, but the command's
            // enable check requires a positive id before this runs.
            var parameters = new Dictionary<string, object>
            {
                {nameof(PropertyDetailsViewModel.PropertyId), FeedbackResponse?.Property?.Id}
            };
            
            // _salesTrackingData is still null here unless an offer or viewing action has already
            // reached SetNavigationData on this screen.
            _eventTrackerService.TrackEvent("NavigateToPropertyDetailsFromFeedbackConfirmed", _salesTrackingData);
            await _navigationService.Navigate<PropertyDetailsViewModel>(parameters);
        }

        private async Task MakeAnOffer()
        {
            try
            {
                if (SelectedProperty == null)
                {
                    // FeedbackResponse.Property is dereferenced directly, relying on the command's
                    // enable check having required a property id.
                    var property = await SetPropertyData(FeedbackResponse.Property.Id);
                    if (property == null)
                    {
                        await _messageDialog.ErrorAlertAsync("Unable to make an offer at this time, please try again later.");
                        return;
                    }
                    
                    SelectedProperty = property;
                }

                var trackingData = new Dictionary<string, string>();
                // Lettings for a to-let property, Sales otherwise. This local copy feeds only the
                // web-view start event below.
                var saleChannel = SelectedProperty.ToLet ? SalesChannel.Lettings.ToString() : SalesChannel.Sales.ToString();
                trackingData[SalesChannelKey] = saleChannel;
                _eventTrackerService.TrackEvent("LeaveFeedback_BeginMakeOffer", null);
                // Must run after SelectedProperty is known and before the final tracking event,
                // which reads the payload built here.
                SetNavigationData();
                
                if (SelectedProperty.ClosingDate != null)
                {
                    // The closing date is compared with local DateTime.Now, and a date equal to
                    // now does not count as passed. For example, a closing date one hour ago shows
                    // the alert and returns without navigating.
                    if (DateTime.Now > SelectedProperty.ClosingDate.Value)
                    {
                        await _messageDialog.AlertAsync(ClosingDateText, ClosingDateTitleText, "OK");
                        return;
                    }
                }
                
                // A null result means either no existing offer or a failed lookup, and both lead
                // to the new-offer screens below.
                var offer = await GetOffer(SelectedProperty.Id);

                if (offer == null)
                {
                    _eventTrackerService.TrackEvent("Started_MakeOffer_Feedback_WebView", trackingData);
                    // Properties to let use the tenant offer flow, and sales properties use the
                    // buyer flow.
                    if (SelectedProperty.ToLet)
                    {
                        await _offersNavigationService.NavigateToTenantMakeOffer(SelectedProperty.Id);
                    }
                    else
                    {
                        await _offersNavigationService.NavigateToMakeOffer(SelectedProperty.Id);
                    }
                }
                else
                {
                    // An existing offer is opened for negotiation instead of starting a new one.
                    await NavigateToOfferNegotiation(offer);
                }
                
                _eventTrackerService.TrackEvent("NavigateToOffersFromFeedbackConfirmed", _salesTrackingData);
            }
            catch (Exception e)
            {
                // Any exception from the steps above, including the property fetch and navigation,
                // is tracked under the MakeAnOffer title and shown as a generic error.
                _eventTrackerService.TrackException(e, EventAreaTypes.ViewModelLoadingError, nameof(FeedbackConfirmedViewModel) + "." + nameof(ExceptionTrackingTitles.MakeAnOffer), e.Message);
                await _messageDialog.ErrorAlertAsync("An unexpected error has occurred, please try again.");
            }
        }
        
        /// <summary>
        /// Picks the negotiation screen from the user's role on the offer, checking tenant first
        /// and then buyer. If the user is neither, an error alert is shown and nothing navigates.
        /// </summary>
        private async Task NavigateToOfferNegotiation(BaseOfferModel offer)
        {
            var salesChannel = offer.IsToLet ? SalesChannel.Lettings.ToString() : SalesChannel.Sales.ToString();
            var trackingData = new Dictionary<string, string>{{SalesChannelKey, salesChannel}};
            _eventTrackerService.TrackEvent("ManageOffer_FeedbackConfirmed_WebView", trackingData);

            if (offer.IsViewingAsTenant)
            {
               await _offersNavigationService.NavigateToTenantOfferNegotiation(offer.Id);
            }
            else if (offer.IsViewingAsBuyer)
            {
                await _offersNavigationService.NavigateToManageOffer(offer.Id);
            }
            else
            {
                await _messageDialog.ErrorAlertAsync("Unable to make an offer at this time, please try again later.");
            }
        }

        /// <summary>
        /// Returns the existing offer with the earliest ActionDate for the property, or null when
        /// there is none or the request fails. The loading dialog is hidden in finally, which also
        /// runs on the early returns.
        /// </summary>
        private async Task<BaseOfferModel> GetOffer(int propertyId)
        {
            try
            {
                _messageDialog.ShowLoadingDialog("Loading...");
                var response = await _offerService.GetOffers(propertyId);
                // A null response, missing content or an unsuccessful status each count as
                // failure. Tracking is called only when the response carries an Error.
                if (response == null || response.Content == null || !response.IsSuccessStatusCode)
                {
                    if (response?.Error != null)
                    {
                        _eventTrackerService.TrackException(response.Error, EventAreaTypes.ViewModelLoadingError, 
                            nameof(FeedbackConfirmedViewModel) + "." + nameof(ExceptionTrackingTitles.GetOffer),
                            "Response",
                            AppGlobals.ToDictionary());
                    }

                    return null;
                }
                
                if (response.Content == null)
                {
                    return null;
                }

                // Raw offers are mapped into offer groups, with times interpreted in the
                // Europe/London zone.
                var offers = response.Content.MapToOfferGroups(IanaTimeZone.EuropeLondon);

                BaseOfferModel offer = null;
                if (offers.Count > 0)
                {
                    // Sorting is ascending, so the earliest ActionDate wins. With two offers, the
                    // one whose ActionDate comes first is returned.
                    offer = offers.OrderBy(x => x.ActionDate)?.FirstOrDefault();
                }
                
                return offer;
            }
            catch (Exception e)
            {
                _eventTrackerService.TrackException(e, EventAreaTypes.ViewModelLoadingError, nameof(FeedbackConfirmedViewModel) + "." + nameof(ExceptionTrackingTitles.GetOffer), e.Message);
                // The generic error is shown here and null returned, so the caller goes on as if
                // there were no offer.
                await _messageDialog.ErrorAlertAsync("An unexpected error has occurred, please try again.");
                return null;
            }
            finally
            {
                _messageDialog.HideLoadingDialog();
            }
        }

        /// <summary>
        /// Tab index 1 is passed with the ids of this feedback and its property. Either id is null
        /// when FeedbackResponse or its property is missing.
        /// </summary>
        private async Task ReturnToFeedbackList()
        {
            var parameters = new Dictionary<string, object>
            {
                {nameof(FeedbackListViewModel.SelectedTabIndex), 1},
                { nameof(FeedbackListViewModel.InitialFeedbackId), FeedbackResponse?.Id},
                { nameof(FeedbackListViewModel.InitialPropertyId), FeedbackResponse?.Property?.Id}
            };
            
            await _navigationService.Navigate<FeedbackListViewModel>(parameters);
        }

        /// <summary>
        /// A null response, property or id makes the lifted comparison false, and so does an id of
        /// 0 or less. Only a positive id enables the commands.
        /// </summary>
        private bool IsFeedbackResponseValid()
        {
            return FeedbackResponse?.Property?.Id > 0;
        }
        
        private async Task ArrangeAnotherViewing()
        {
            try
            {
                if (SelectedProperty == null)
                {
                    var property = await SetPropertyData(FeedbackResponse.Property.Id);
                    if (property == null)
                    {
                        await _messageDialog.ErrorAlertAsync("Unable to arrange a viewing at this time, please try again later.");
                        return;
                    }

                    SelectedProperty = property;
                }
             
                _eventTrackerService.TrackEvent("LeaveFeedback_BeginArrangeViewing", null);
                SetNavigationData();

                if (SelectedProperty.ClosingDate != null)
                {
                    // This is the same passed-closing-date rule as in MakeAnOffer, written with
                    // the comparison the other way round.
                    if (SelectedProperty.ClosingDate.Value < DateTime.Now)
                    {
                        await _messageDialog.AlertAsync(ClosingDateText, ClosingDateTitleText, "OK");
                        return;
                    }
                }
                
                // Tracked only after every check has passed, just before the property id goes to
                // the viewing navigator.
                _eventTrackerService.TrackEvent("StartedBookViewingFromFeedbackConfirmed", _salesTrackingData);
                await _viewingNavigator.NavigateToArrangeNewViewing(SelectedProperty.Id);
                
            }
            catch (Exception e)
            {
                _eventTrackerService.TrackException(e, EventAreaTypes.ViewModelLoadingError, nameof(FeedbackConfirmedViewModel) + "." + nameof(ExceptionTrackingTitles.ArrangeAnotherViewing), e.Message);
                await _messageDialog.ErrorAlertAsync("An unexpected error has occurred, please try again.");
            }
        }

        /// <summary>
        /// Fetches the property detail, maps it to the search-detail shape, stores it in
        /// SelectedProperty and also returns it. A failed response returns null. After an exception
        /// the generic error is shown and the current SelectedProperty is returned, which is null
        /// here because callers invoke this only while SelectedProperty is null.
        /// </summary>
        private async Task<SearchPropertyDetail> SetPropertyData(int propertyId)
        {
            try
            {
                _messageDialog.ShowLoadingDialog("Loading...");
                var response = await _propertyDetailService.GetPropertyDetail(propertyId);
                if (response == null || response.Content == null || !response.IsSuccessStatusCode)
                {
                    if (response?.Error != null)
                    {
                        _eventTrackerService.TrackException(response.Error, EventAreaTypes.ViewModelLoadingError, nameof(FeedbackConfirmedViewModel) + "." + nameof(ExceptionTrackingTitles.SetPropertyData),
                            "Response",
                            AppGlobals.ToDictionary());
                    }

                    return null;
                }
                
                // Assigned to the property here, so the return after finally yields the mapped
                // value.
                SelectedProperty = response.Content.MapToSearchDetail();
            }
            catch (Exception e)
            {
                _eventTrackerService.TrackException(e, EventAreaTypes.ViewModelLoadingError, nameof(FeedbackConfirmedViewModel) + "." + nameof(ExceptionTrackingTitles.SetPropertyData), e.Message);
                await _messageDialog.ErrorAlertAsync("An unexpected error has occurred, please try again.");
            }
            finally
            {
                _messageDialog.HideLoadingDialog();
            }

            return SelectedProperty;

        }
        
        /// <summary>
        /// Rebuilds _salesTrackingData from SelectedProperty, using Lettings for to-let properties
        /// and Sales otherwise. SelectedProperty must be non-null before this is called.
        /// </summary>
        private void SetNavigationData()
        {
            var saleChannel = SelectedProperty.ToLet ? SalesChannel.Lettings.ToString() : SalesChannel.Sales.ToString();
            _salesTrackingData = new Dictionary<string, string> {{SalesChannelKey, saleChannel}};
        }
    }
}
