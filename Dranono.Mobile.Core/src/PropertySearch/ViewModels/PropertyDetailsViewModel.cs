/*
 * Backs the property-details screen. Initialize fetches the listing for PropertyId and stops early
 * if the fetch fails or the listing is withdrawn. Otherwise it fills the bindable flags that
 * decide which actions the view offers: make offer, book viewing, note interest, EPC or home
 * report, and track. Each user action is an MvxAsyncCommand, and most can-execute checks show an
 * offline or unavailable alert as a side effect. Handlers share SelectedProperty, the EPC URL
 * found during loading and the sales-channel tracking data. Logged-out users are routed to login
 * with a next-navigation URL and pass-through data so the flow can resume afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Logging;
using Newtonsoft.Json;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.Common.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Extensions;
using Dranono.Mobile.Services.Offers.Models.Domain;
using Dranono.Mobile.Services.Offers.Services.Interfaces;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Services.Property.Extensions;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Services.PropertySearch.Models.Domain;
using Dranono.Mobile.Services.PropertySearch.Services.Interfaces;
using Dranono.Mobile.Services.SiteConfig;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Attributes;
using Dranono.Mobile.Shared.Common.Infrastructure;

using Dranono.Mobile.Shared.Common.Helpers;
using Dranono.Mobile.Shared.Features;
namespace Dranono.Mobile.Core.PropertySearch.ViewModels
{
    /// <summary>
    /// Uses the dialog, navigation, device, connectivity, logging and event-tracking members
    /// inherited from NativeBaseViewModel; only the services injected through the constructor are
    /// held here.
    /// </summary>
    public class PropertyDetailsViewModel : NativeBaseViewModel
    {
        private readonly ISiteConfig _siteConfig;
        private readonly IPropertyDetailService _propertyDetailService;
        private readonly IPdfHandler _pdfHandler;
        private readonly IRegulatoryCertificateService _regulatoryCertificateService;
        private readonly IPropertyTrackService _propertyTrackService;
        /// <summary>
        /// Opens the make-offer and offer-negotiation screens, choosing the tenant or buyer
        /// variant.
        /// </summary>
        private readonly Common.Infrastructure.Navigation.IOffersNavigationService _offersNavigationService;
        /// <summary>
        /// Toast text shown on non-iOS platforms after a withdrawn listing redirects back to
        /// search.
        /// </summary>
        private const string WithdrawnPropertyMessage = "Property unavailable";
        /// <summary>
        /// Alert body shown by BookViewing, MakeOffer and NoteInterest once the listing's closing
        /// date is earlier than the current local time.
        /// </summary>
        private const string ClosingDateText = "There was a closing date set against this property which has now passed and offers are currently being reviewed. At this stage, no further viewings can be arranged or offers submitted.";
        private const string ClosingDateTitleText = "Passed Closing Date";
        
        /// <summary>
        /// Holds one entry keyed "SalesChannel", set to Lettings or Sales. It is built only at the
        /// end of a successful Initialize and stays null until then; SharePropertyUrl checks for
        /// null, while the other handlers pass it to the tracker as it stands.
        /// </summary>
        private Dictionary<string, string> _salesChannelTrackingData;
        /// <summary>
        /// Creates a new feature object and evaluates it again on every read, so the value follows
        /// the feature's current state.
        /// </summary>
        public static bool CanMessageSellerOrLandlord => new MessageSellerOrLandlordFromListingFeature().IsEnabled();

        /// <summary>
        /// Set by ConfirmIfEpcAvailable during Initialize and read by ViewEpc; it stays null when
        /// no certificate URL was returned.
        /// </summary>
        private string _epcUrl;

        /// <summary>
        /// Pager label of the form "current of total"; Initialize sets it to the first image, for
        /// example "1 of 12" for twelve images.
        /// </summary>
        private string _propertyDetailsPageCountText;
        public string PropertyDetailsPageCountText
        {
            get => _propertyDetailsPageCountText;
            set => RaiseAndUpdate(ref _propertyDetailsPageCountText, value);
        }

        /// <summary>
        /// True when the listing's UserId differs from the logged-in user's id. It gates offers,
        /// viewings, noting interest and tracking.
        /// </summary>
        private bool _isNotPropertyOwner;
        public bool IsNotPropertyOwner
        {
            get => _isNotPropertyOwner;
            set => RaiseAndUpdate(ref _isNotPropertyOwner, value);
        }

        private bool _showEpc;
        public bool ShowEpc
        {
            get => _showEpc;
            set => RaiseAndUpdate(ref _showEpc, value);
        }

        private string _epcTitle;
        public string EpcTitle
        {
            get => _epcTitle;
            set => RaiseAndUpdate(ref _epcTitle, value);
        }

        private bool _showMakeOffer;
        public bool ShowMakeOffer
        {
            get => _showMakeOffer;
            set => RaiseAndUpdate(ref _showMakeOffer, value);
        }

        private bool _showBookViewing;
        public bool ShowBookViewing
        {
            get => _showBookViewing;
            set => RaiseAndUpdate(ref _showBookViewing, value);
        }

        private bool _showNoteInterest;
        public bool ShowNoteInterest
        {
            get => _showNoteInterest;
            set => RaiseAndUpdate(ref _showNoteInterest, value);
        }

        /// <summary>
        /// Mirrors whether the user has registered a note of interest; NoteInterest flips it after
        /// a successful service call.
        /// </summary>
        private bool _userNotedInterest;
        public bool UserNotedInterest
        {
            get => _userNotedInterest;
            // Besides storing the value, the setter refreshes the button text and recomputes
            // EnableTrackProperty, because CanTrackProperty depends on this flag.
            set
            {
                _userNotedInterest = value;
                // The text names the action the button will perform next: withdraw when interest
                // is already noted, note it otherwise. Both strings are looked up for the current
                // culture.
                NoteInterestText = _userNotedInterest
                    ? AppResources.ResourceManager.GetString("PropertyListing_WithdrawInterest", CultureInfo.CurrentCulture)
                    : AppResources.ResourceManager.GetString("PropertyListing_NoteInterest", CultureInfo.CurrentCulture);
                RaiseAndUpdate(ref _userNotedInterest, value);
                EnableTrackProperty = CanTrackProperty();
            }
        }

        private string _noteInterestText;
        public string NoteInterestText
        {
            get => _noteInterestText;
            set => RaiseAndUpdate(ref _noteInterestText, value);
        }

        /// <summary>
        /// Saved or tracked state of the listing. Both TrackProperty and NoteInterest change it,
        /// and it feeds CanTrackProperty.
        /// </summary>
        private bool _isPropertyTracked;
        public bool IsPropertyTracked
        {
            get => _isPropertyTracked;
            set => RaiseAndUpdate(ref _isPropertyTracked, value);
        }

        /// <summary>
        /// Gallery image type whose ThumbnailUrl is get-only with no initializer, so it always
        /// reads as null.
        /// </summary>
        public class FloorPlanImage : IGalleryImage
        {
            public string Url { get; set; }
            public string ThumbnailUrl { get; }
            public string Title { get; set; }
            public string ActiveUrl { get; set; }
        }

        /// <summary>
        /// Gallery images copied from SelectedProperty in its setter.
        /// </summary>
        private List<IGalleryImage> _images;
        public List<IGalleryImage> Images
        {
            get => _images;
            set => RaiseAndUpdate(ref _images, value);
        }

        /// <summary>
        /// Set to true once details and attributes have loaded. The street-view and floor-plan
        /// checks look at the data only after this is true, so before loading those commands report
        /// that they can run.
        /// </summary>
        private bool _propertyDetailsCalled;
        public bool PropertyDetailsCalled
        {
            get => _propertyDetailsCalled;
            set => RaiseAndUpdate(ref _propertyDetailsCalled, value);
        }

        private DescriptionViewModel _propertyDetailAttributes;
        public DescriptionViewModel PropertyDetailAttributes
        {
            get => _propertyDetailAttributes;
            set => RaiseAndUpdate(ref _propertyDetailAttributes, value);
        }

        private IanaTimeZone _propertyTimeZone;
        public IanaTimeZone PropertyTimeZone
        {
            get => _propertyTimeZone;
            set => RaiseAndUpdate(ref _propertyTimeZone, value);
        }

        /// <summary>
        /// Id of the listing to show. Initialize uses it for the details, attributes and EPC
        /// requests, so it has to be set before Initialize runs.
        /// </summary>
        public int PropertyId { get; set; }

        private SearchPropertyDetail _selectedProperty;
        public SearchPropertyDetail SelectedProperty
        {
            get => _selectedProperty;
            // Assigning a listing normalises it in place: the address is trimmed, any closing date
            // is converted to local time, and the images and descriptor flags are derived from it.
            set
            {
                RaiseAndUpdate(ref _selectedProperty, value);

                // Assigning null raises the change but leaves Images and the descriptor flags at
                // their previous values.
                if (_selectedProperty == null) return;

                _selectedProperty.Address = _selectedProperty.Address.Trim();
                Images = _selectedProperty.Images?.ToList<IGalleryImage>();

                ShowStatusDescriptor = !string.IsNullOrEmpty(_selectedProperty?.PropertyStatusDescriptor);

                // ShowClosingDateDescriptor is updated only when a closing date exists, so a
                // listing without one leaves the flag as it was.
                if (_selectedProperty.ClosingDate.HasValue)
                {
                    // Converting here lets the later checks compare ClosingDate directly with
                    // DateTime.Now, which is also local time.
                    _selectedProperty.ClosingDate = _selectedProperty.ClosingDate.Value.ToLocalTime();
                    ShowClosingDateDescriptor = !string.IsNullOrEmpty(_selectedProperty.ClosingDateDescriptor);
                }
            }
        }

        private bool _showStatusDescriptor;
        public bool ShowStatusDescriptor
        {
            get => _showStatusDescriptor;
            set => RaiseAndUpdate(ref _showStatusDescriptor, value);
        }

        private bool _showClosingDateDescriptor;
        public bool ShowClosingDateDescriptor
        {
            get => _showClosingDateDescriptor;
            set => RaiseAndUpdate(ref _showClosingDateDescriptor, value);
        }

        private bool _showVideoTourLink;
        public bool ShowVideoTourLink
        {
            get => _showVideoTourLink;
            set => RaiseAndUpdate(ref _showVideoTourLink, value);
        }

        /// <summary>
        /// Set by HandleWithdrawnProperty; ViewDisappearing reads it to finish the iOS redirect.
        /// </summary>
        private bool _isWithdrawnProperty;

        public bool IsWithdrawnProperty
        {
            get => _isWithdrawnProperty;
            set => RaiseAndUpdate(ref _isWithdrawnProperty, value);
        }

        /// <summary>
        /// Only stores the injected services; no data is loaded until Initialize.
        /// </summary>
        public PropertyDetailsViewModel(ISiteConfig siteConfig, IPdfHandler pdfHandler, IPropertyDetailService propertyDetailService, 
            IRegulatoryCertificateService regulatoryCertificateService, IPropertyTrackService propertyTrackService, Common.Infrastructure.Navigation.IOffersNavigationService offersNavigationService)
        {
            _siteConfig = siteConfig;
            _pdfHandler = pdfHandler;
            _propertyDetailService = propertyDetailService;
            _regulatoryCertificateService = regulatoryCertificateService;
            _propertyTrackService = propertyTrackService;
            _offersNavigationService = offersNavigationService;
        }

        /// <summary>
        /// Each command property builds a new MvxAsyncCommand on every read. The second argument is
        /// the can-execute check, and these checks can show alerts while they evaluate.
        /// </summary>
        [WatchConnection]
        public IMvxCommand BookViewingCommand =>
            new MvxAsyncCommand(BookViewing, CheckOnlineStatus);

        [WatchConnection]
        public IMvxCommand NoteInterestCommand =>
            new MvxAsyncCommand(NoteInterest, CheckOnlineStatus);

        /// <summary>
        /// No can-execute check is given, so the command runs regardless of connectivity;
        /// TrackProperty handles logged-out users itself.
        /// </summary>
        [WatchConnection]
        public IMvxCommand TrackPropertyCommand =>
            new MvxAsyncCommand(TrackProperty);

        private bool _enableTrackProperty;

        public bool EnableTrackProperty
        {
            get => _enableTrackProperty;
            set => RaiseAndUpdate(ref _enableTrackProperty, value);
        }

        [WatchConnection]
        public IMvxCommand ShowTenancyInfoCommand =>
             new MvxAsyncCommand(ShowTenancyInfo);

        /// <summary>
        /// The map and EPC commands share UserAndPropertyStatusCheck, which covers connectivity and
        /// whether the listing is available.
        /// </summary>
        [WatchConnection]
        public IMvxCommand ShowMapViewCommand =>
            new MvxAsyncCommand(ShowMapView, UserAndPropertyStatusCheck);

        [WatchConnection]
        public IMvxCommand ShowStreetViewCommand =>
            new MvxAsyncCommand(ShowStreetView, CanShowStreetView);

        [WatchConnection]
        public IMvxCommand ShowFloorPlanCommand =>
            new MvxAsyncCommand(ShowFloorPlan, CanShowFloorPlan);

        [WatchConnection]
        public IMvxCommand MakeOfferCommand =>
            new MvxAsyncCommand(MakeOffer);

        [WatchConnection]
        public IMvxCommand ViewEpcCommand =>
            new MvxAsyncCommand(ViewEpc, UserAndPropertyStatusCheck);

        [WatchConnection]
        public IMvxCommand ShareCommand =>
            new MvxAsyncCommand(SharePropertyUrl);

        [WatchConnection]
        public IMvxCommand ViewReservingAPropertyCommand =>
            new MvxAsyncCommand(ViewReservingAProperty);

        [WatchConnection]
        public IMvxCommand ShowFullscreenGalleryCommand =>
            new MvxAsyncCommand(ShowFullscreenGalleryView);

        [WatchConnection]
        public IMvxCommand Show3DTourCommand =>
            new MvxAsyncCommand(Show3DTour, CanShow3DTour);

        /// <summary>
        /// Loads the listing, assigns it, loads the attributes and then derives every display flag.
        /// IsInitialised is set only when all of this finishes without an exception.
        /// </summary>
        public override async Task Initialize()
        {
            try
            {
                // The matching hide is in the finally block, so the dialog closes on the early
                // returns and on exceptions as well.
                _messageDialog.ShowLoadingDialog("Loading...");
                var selectedProperty = await GetSelectedProperty();

                // GetSelectedProperty has already reported the failure; returning here leaves
                // SelectedProperty unset and IsInitialised false.
                if(selectedProperty == null)
                {
                    return;
                }

                // A withdrawn listing is never assigned to SelectedProperty, so none of the flags
                // below are set for it.
                if(selectedProperty.IsWithdrawn)
                {
                    await HandleWithdrawnProperty();
                    return;
                }
                // Assigned before any other reads so that the setter's normalisation, such as the
                // trimmed address, applies to what follows.
                SelectedProperty = selectedProperty;
                // A failed attributes request is reported inside this call but does not stop
                // initialization.
                await SetPropertyDetailAttributes();

                PropertyDetailsCalled = true;

                // The result of TryParse is ignored; when the text does not parse, the out value
                // is the enum's default.
                IanaTimeZoneExtensions.TryParse(SelectedProperty.TimeZone, out var propTimeZone);
                PropertyTimeZone = propTimeZone;

                PageTitle = SelectedProperty.Address;
                IsNotPropertyOwner = !(SelectedProperty.UserId == SelectedProperty.LoggedInUserId);
                ShowMakeOffer = IsNotPropertyOwner && SelectedProperty.IsLive;
                ShowBookViewing = IsNotPropertyOwner && SelectedProperty.IsLive;
                // RegionType.NotInRegion selects the home-report wording and is the only case in
                // which noting interest is offered.
                var isDranonoListing = SelectedProperty.RegionType == RegionType.NotInRegion;
                // Awaits the EPC lookup, which returns false on any failure or exception. A
                // listing without a certificate therefore simply hides the option.
                ShowEpc = await ConfirmIfEpcAvailable();
                if (ShowEpc)
                {
                    EpcTitle = isDranonoListing ? "Home report" : "EPC";
                }
                
                // Noting interest needs a non-owner, a NotInRegion listing and a listing for sale,
                // not to let.
                ShowNoteInterest = IsNotPropertyOwner && isDranonoListing && !SelectedProperty.ToLet;
                // A null HasUserNotedInterest counts as false. Assigning through the setter also
                // sets the button text.
                UserNotedInterest = SelectedProperty.HasUserNotedInterest.HasValue &&
                                    SelectedProperty.HasUserNotedInterest.Value;

                var count = 1;
                var pageCount = SelectedProperty.Images.Count();
                PropertyDetailsPageCountText = $"{count} of {pageCount}";

                ShowFloorPlanCommand.RaiseCanExecuteChanged();
                IsPropertyTracked = SelectedProperty.IsTracked;

                ShowVideoTourLink = !string.IsNullOrEmpty(SelectedProperty.VideoTourUrl);

                _salesChannelTrackingData = new Dictionary<string, string>()
                {
                    {"SalesChannel", SelectedProperty.ToLet ? SalesChannel.Lettings.ToString() : SalesChannel.Sales.ToString()}
                };

                // Recomputed here after IsPropertyTracked and UserNotedInterest both hold the
                // loaded values, since the UserNotedInterest setter ran before IsPropertyTracked
                // was assigned.
                EnableTrackProperty = CanTrackProperty();
                IsInitialised = true;
            }
            catch (Exception ex)
            {
                // Any exception from the steps above becomes one generic error message, and the
                // finally block still hides the loading dialog.
                ErrorHandler.HandleUnexpectedError(ex, "An unexpected error has occurred, please try again.");
            }
            finally
            {
                _messageDialog.HideLoadingDialog();
            }
        }
        
        /// <summary>
        /// On iOS the withdrawn redirect only goes back a view, so leaving the screen completes it
        /// by moving to the search tab and publishing the withdrawn message. Other platforms have
        /// already navigated inside HandleWithdrawnProperty.
        /// </summary>
        public override void ViewDisappearing()
        {
            base.ViewDisappearing();

            if (IsWithdrawnProperty && _deviceService.IsiOS())
            {
                _navigationService.NavigateFromTab<PropertySearchViewModel>();
                _appMessagingCenter.PublishPropertyWithdrawnMessage(this);
            }
        }

        /// <summary>
        /// On iOS this goes back one view. Elsewhere it clears the navigation stack to search with
        /// the action bar shown, then shows a toast. Both paths then set IsWithdrawnProperty and
        /// record the redirect event.
        /// </summary>
        private async Task HandleWithdrawnProperty()
        {
            if (_deviceService.IsiOS())
            {
                _navigationService.GoBackView();
            }
            else
            {
                var param = new Dictionary<string, object>
                {
                    {"ShowActionBar", true}
                };

                await _navigationService.NavigateWithClearStack<PropertySearchViewModel>(param);
                _messageDialog.ShowToast(WithdrawnPropertyMessage);
            }

            IsWithdrawnProperty = true;
            _eventTrackerService.TrackEvent("PropDetails_WithdrawnRedirectToSearch");
        }

        /// <summary>
        /// Returns the mapped listing, or null when the status code is not a success; an exception
        /// is reported only if FailedException yields one.
        /// </summary>
        private async Task<SearchPropertyDetail> GetSelectedProperty()
        {
            var propertyResponse = await _propertyDetailService.GetPropertyDetail(PropertyId);

            if (!propertyResponse.IsSuccessStatusCode)
            {
                var exception = propertyResponse.FailedException();
                if (exception != null)
                {
                    ErrorHandler.HandleServiceException(exception);
                }
                return null;
            }

            return propertyResponse.Content.MapToSearchDetail();
        }

        /// <summary>
        /// On failure PropertyDetailAttributes keeps its previous value and the error is reported
        /// when an exception is available.
        /// </summary>
        private async Task SetPropertyDetailAttributes()
        {
            var propertyAttributeData = await _propertyDetailService.GetPropertyAttributes(PropertyId);

            if (!propertyAttributeData.IsSuccessStatusCode)
            {
                var exception = propertyAttributeData.FailedException();
                if (exception != null)
                {
                    ErrorHandler.HandleServiceException(exception);
                }
                return;
            }

            PropertyDetailAttributes = propertyAttributeData.Content;
        }

        /// <summary>
        /// Returns true only for a non-null, successful response with non-empty content. The
        /// content is a JSON string literal, which is deserialised into _epcUrl. Exceptions are
        /// logged and tracked, and the method returns false.
        /// </summary>
        private async Task<bool> ConfirmIfEpcAvailable()
        {
            bool response = false;
            try
            {
                var apiResponse = await _regulatoryCertificateService.GetRegulatoryCertificateUrl(PropertyId);

                if (apiResponse?.IsSuccessStatusCode == true && !string.IsNullOrEmpty(apiResponse.Content))
                {
                    string content = apiResponse.Content;
                    // A JSON null body would leave _epcUrl null while still returning true;
                    // ViewEpc then shows its not-available toast.
                    _epcUrl = JsonConvert.DeserializeObject<string>(content);
                    response = true;
                }
                else
                {
                    var exception = apiResponse?.FailedException();
                    if (exception != null)
                    {
                        _logger.Error(exception, "An error has occurred while trying to retrieve regulatory service Uri");
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex.ToString());

                var currentDic = new Dictionary<string, string>
                {
                    {"TimeStamp", DateTime.Now.ToString()},
                    {"Message", ex.Message}
                };

                _eventTrackerService.TrackException(ex, EventAreaTypes.DISCRETIONARY, nameof(PropertyDetailsViewModel) + "." + nameof(ConfirmIfEpcAvailable), ex.Message, currentDic);
            }
            return response;
        }

        /// <summary>
        /// The event is recorded before the location check, so it is tracked even when no map
        /// opens. The map label puts the address and the location on separate lines.
        /// </summary>
        private async Task ShowMapView()
        {
            _eventTrackerService.TrackEvent("ViewedPropertyMap");
            if (SelectedProperty?.Location != null)
            {
                string text = $"{SelectedProperty.Address}{Environment.NewLine}{SelectedProperty.Location}";

                try
                {
                    await _deviceService.OpenMap(SelectedProperty.Location.Lat, SelectedProperty.Location.Lng, text);
                }
                catch
                {
                    // Any exception from opening the map is assumed to mean that no map app is
                    // installed.
                    await _messageDialog.AlertAsync("Oops, something went wrong! Please make sure you have an application downloaded that supports maps.", null,
                        "OK");
                }
            }
        }

        /// <summary>
        /// The gallery always opens at the first image. A null SelectedProperty gives an empty
        /// list.
        /// </summary>
        private async Task ShowFullscreenGalleryView()
        {
            _eventTrackerService.TrackEvent("ViewedPropetyPhotoGallery");
            var dic = new Dictionary<string, object> {
                {"SelectedIndex", 0},
                {"Images", SelectedProperty?.Images.ToList<IGalleryImage>() ?? new List<IGalleryImage>()}
            };
            
            await _navigationService.Navigate<FullscreenGalleryViewModel>(dic);
        }

        /// <summary>
        /// Checks run in order: connectivity, listing availability, then street-view data once
        /// loading is done. Street View needs both latitude and longitude, and a missing one shows
        /// an alert.
        /// </summary>
        private bool CanShowStreetView()
        {
            if (!CheckOnlineStatus())
                return false;

            if (!CheckPropertyAvailability())
                return false;

            if (PropertyDetailsCalled)
            {
                if (SelectedProperty?.StreetViewData == null || (!SelectedProperty.StreetViewData.Latitude.HasValue || !SelectedProperty.StreetViewData.Longitude.HasValue))
                {
                    _messageDialog.Alert("Sorry, Street View is not available on this property", null,
                        "OK");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds an embedded Google Street View URL from the listing's coordinates and opens it in
        /// the street-view container.
        /// </summary>
        private async Task ShowStreetView()
        {
            if (SelectedProperty?.StreetViewData == null)
                return;

            _eventTrackerService.TrackEvent("ViewedPropertyStreetView");

            // Heading and pitch are added only when present, with a decimal point whatever the
            // culture, and the field of view is fixed at 35. For example, coordinates 55.9,-3.2
            // with heading 90 give
            // "&location=55.9,-3.2&heading=90&fov=35".
            var dic = new Dictionary<string, object>
            {
                {"Title", "Street View"},
                {"Url", $"https://www.google.com/maps/embed/v1/streetview?key=" + SiteConfig.GoogleAPIKey + FormattableString.Invariant($"&location={SelectedProperty.StreetViewData.Latitude},{SelectedProperty.StreetViewData.Longitude}") + (SelectedProperty.StreetViewData.Heading.HasValue ? FormattableString.Invariant($"&heading={SelectedProperty.StreetViewData.Heading}") : "") + (SelectedProperty.StreetViewData.Pitch.HasValue ? FormattableString.Invariant($"&pitch={SelectedProperty.StreetViewData.Pitch}") : "") + "&fov=35"}
            };
            await _navigationService.Navigate<StreetViewContainerViewModel>(dic);
        }

        /// <summary>
        /// Same order as CanShowStreetView. After loading, an empty floor-plan URL shows an alert
        /// and disables the command.
        /// </summary>
        private bool CanShowFloorPlan()
        {
            if (!CheckOnlineStatus())
                return false;

            if (!CheckPropertyAvailability())
                return false;

            if (PropertyDetailsCalled)
            {
                if (string.IsNullOrEmpty(SelectedProperty?.FloorplanUrl))
                {
                    _messageDialog.Alert("Sorry, Floor Plan is not available on this property.", null,
                        "OK");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Any URL not starting with "http", compared case-insensitively so "https" also matches,
        /// is treated as relative to the site's base URL.
        /// </summary>
        private async Task ShowFloorPlan()
        {

            if (string.IsNullOrEmpty(SelectedProperty?.FloorplanUrl))
                return;

            string url = SelectedProperty.FloorplanUrl;

            if (!url.StartsWith(@"http", StringComparison.OrdinalIgnoreCase))
            {
                // A single leading slash is dropped so it does not double up with BaseUrl; for
                // example "/plans/1.png" becomes BaseUrl + "plans/1.png". A URL of two characters
                // or fewer is appended unchanged.
                if (url.Length > 2 && url.StartsWith("/"))
                {
                    url = url.Substring(1);
                }
                url = _siteConfig.BaseUrl + url;
            }

            var dic = new Dictionary<string, object>
            {
                {"FloorPlanUrl", url}
            };

            await _navigationService.Navigate<FloorPlanViewModel>(dic);
        }

        /// <summary>
        /// Demo mode blocks booking. A logged-in user goes to the booking web view unless the
        /// closing date has passed. A logged-out user goes to login, which carries the same
        /// web-view data so booking can continue after sign-in.
        /// </summary>
        private async Task BookViewing()
        {
            if (AppGlobals.EnableDemoMode)
            {
                await _messageDialog.AlertAsync("This functionality is not supported in demo mode.", null,
                    "OK");
                return;
            }

            if (AuthenticationHelper.LoggedInUser.IsLoggedIn)
            {
                if (SelectedProperty.ClosingDate.HasValue)
                {
                    if (SelectedProperty.ClosingDate.Value < DateTime.Now)
                    {
                        await _messageDialog.AlertAsync(ClosingDateText, ClosingDateTitleText,
                            "OK");
                        return;
                    }
                }
                var dic = GetBookViewingWebviewNavigationData();
                await _navigationService.Navigate<NativeWebViewModel>(dic);
                _eventTrackerService.TrackEvent("Start_BookViewing_PropertyListing_WebView", _salesChannelTrackingData);
            }
            else
            {
                var dic = GetBookViewingWebviewNavigationData();

                var extraParameters = new Dictionary<string, object>
                {
                    {"NextNavigationUrl", "pba://nativeWebView"},
                    {"PassThroughData", dic}
                };

                await _navigationService.Navigate<LoginViewModel>(extraParameters);
                TrackLoginRequiredForBookViewings();
            }
        }
        /// <summary>
        /// Web-view parameters for the booking page, built from the URL provider and the listing
        /// id. It reads the backing field, so SelectedProperty has to be set.
        /// </summary>
        private Dictionary<string, object> GetBookViewingWebviewNavigationData()
        {
            return new Dictionary<string, object>
            {
                {"EnableNativeLinkRedirection", true},
                {"EnforceIsWebviewParameter", true},
                {"PageTitle", "Book a viewing"},
                {"Url", _urlProvider.BookViewing(_selectedProperty.Id)}
            };
        }

        /// <summary>
        /// Records that login was required, with Buyer set to "No" for lettings and "Yes" for
        /// sales.
        /// </summary>
        private void TrackLoginRequiredForBookViewings()
        {
            var dic = new Dictionary<string, string>
            {
                { "Buyer", SelectedProperty.ToLet ? "No" : "Yes" }
            };
            _eventTrackerService.TrackEvent("AptDetail_LoginRequiredToMakeViewing", dic);
        }

        /// <summary>
        /// Demo mode blocks offers. A logged-out user goes to login and returns to this listing. A
        /// logged-in user with an existing offer goes to its negotiation; with none, the tenant or
        /// buyer make-offer screen opens unless the closing date has passed.
        /// </summary>
        private async Task MakeOffer()
        {
            if (AppGlobals.EnableDemoMode)
            {
                await _messageDialog.AlertAsync("This functionality is not supported in demo mode.", null,
                    "OK");
                return;
            }

            _messageDialog.ShowLoadingDialog("Loading...");
            _eventTrackerService.TrackEvent("StartedMakeOfferFromPropertyListing", _salesChannelTrackingData);
            // The start event has already been recorded at this point; the loading dialog is
            // hidden before returning.
            if (SelectedProperty == null)
            {
                _messageDialog.HideLoadingDialog();
                return;
            }

            if (AuthenticationHelper.LoggedInUser.IsLoggedIn)
            {
                if (SelectedProperty.ClosingDate.HasValue)
                {
                    if (DateTime.Now > SelectedProperty.ClosingDate.Value)
                    {
                        await _messageDialog.AlertAsync(ClosingDateText, ClosingDateTitleText, "OK");
                        _messageDialog.HideLoadingDialog();
                        return;
                    }
                }

                // GetOffer also returns null when the offers request fails, so that case continues
                // to the make-offer screens.
                var offer = await GetOffer(SelectedProperty.Id);
                if (offer == null)
                {
                    _eventTrackerService.TrackEvent("Started_MakeOffer_PropertyListing_WebView",
                        _salesChannelTrackingData);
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
                    await NavigateToOfferNegotiation(offer, SelectedProperty.Id);
                }
            }
            else
            {
                TrackLoginRequiredForOffer();
                await NavigateToPropertyDetailsViaLogIn();
            }
            _messageDialog.HideLoadingDialog();
        }

        /// <summary>
        /// Records that login was required to make an offer, with Buyer set to "Yes" when the
        /// listing is to let.
        /// </summary>
        private void TrackLoginRequiredForOffer()
        {
            var dic = new Dictionary<string, string>
            {
                {"Buyer", SelectedProperty.ToLet ? "Yes" : "No" }
            };
            _eventTrackerService.TrackEvent("LoginRequiredToMakeOffer", dic);
        }

        /// <summary>
        /// Sends the user to login with the listing-details next URL and the property id as
        /// pass-through data, so this listing can reopen after sign-in. MakeOffer, NoteInterest and
        /// TrackProperty use it.
        /// </summary>
        private async Task NavigateToPropertyDetailsViaLogIn()
        {
            var nextNavigationData = new Dictionary<string, object>
            {
                {"PropertyId", SelectedProperty.Id}
            };

            var extraParameters = new Dictionary<string, object>
            {
                {"NextNavigationUrl", "pba://listingDetails"},
                {"PassThroughData", nextNavigationData}
            };

            await _navigationService.Navigate<LoginViewModel>(extraParameters);
        }

        /// <summary>
        /// Tenants go to tenant negotiation and buyers to manage offer. If neither flag is set, the
        /// events are still recorded but no navigation happens.
        /// </summary>
        private async Task NavigateToOfferNegotiation(BaseOfferModel offer, int propertyId)
        {
            _messageDialog.ShowLoadingDialog("Loading...");
            if (SelectedProperty == null)
                return;

            TrackOfferNegotiationViewed(propertyId, offer.Id);
            _eventTrackerService.TrackEvent("MakeOffer_PropertyListing_WebView", _salesChannelTrackingData);
            
            if (offer.IsViewingAsTenant)
            {
                await _offersNavigationService.NavigateToTenantOfferNegotiation(offer.Id);
            }
            else if(offer.IsViewingAsBuyer)
            {
                await _offersNavigationService.NavigateToManageOffer(offer.Id);
            }
            _messageDialog.HideLoadingDialog();
        }

        /// <summary>
        /// Resolves the offer service from the container, maps the response into offer groups in
        /// the given time zone and returns the one with the earliest ActionDate. It returns null on
        /// failure, on null content or when no groups exist. Callers pass no time zone, so
        /// EuropeLondon applies.
        /// </summary>
        private static async Task<BaseOfferModel> GetOffer(int propertyId, IanaTimeZone propertyTimeZone = IanaTimeZone.EuropeLondon)
        {
            var offersResponse =
                await IoC.Container.Get<IOfferService>().GetOffers(propertyId);

            if (!offersResponse.IsSuccessStatusCode)
            {
                var exception = offersResponse.Error?.InnerException;
                if (exception != null)
                {
                    ErrorHandler.HandleServiceException(exception);
                }
                return null;
            }

            if (offersResponse.Content == null) return null;

            var offerGroups = offersResponse.Content.MapToOfferGroups(propertyTimeZone);
            BaseOfferModel offer = null;
            if (offerGroups.Count() > 0)
            {
                offer = offerGroups.OrderBy(x => x.ActionDate).FirstOrDefault();
            }
            return offer;
        }

        private void TrackOfferNegotiationViewed(int propertyId, int offerId)
        {
            var dic = new Dictionary<string, string>
            {
                {"PropertyId", propertyId.ToString()},
                {"OfferId", offerId.ToString()}
            };
            _eventTrackerService.TrackEvent("OfferNegotiationViewed", dic);
        }

        /// <summary>
        /// Toggles the user's note of interest: it withdraws interest if already noted and
        /// registers it otherwise. Logged-out users are sent to login instead.
        /// </summary>
        private async Task NoteInterest()
        {
            try
            {
                _messageDialog.ShowLoadingDialog("Loading...");

                var propertyId = _selectedProperty.Id;

                if (AuthenticationHelper.LoggedInUser.IsLoggedIn)
                {
                    if (UserNotedInterest)
                    {
                        var response = await _propertyTrackService.WithdrawInterest(propertyId);

                        if (response.IsSuccessStatusCode)
                        {
                            // Withdrawing interest also clears the tracked state, and both changes
                            // happen only after a successful response.
                            UserNotedInterest = false;
                            IsPropertyTracked = false;
                            _appMessagingCenter.PublishRefreshSavedPropertiesMessage(this);
                            _eventTrackerService.TrackEvent("WithdrawnNotedInterest");
                            _eventTrackerService.TrackEvent("PropertyTrackRemoved");
                        }
                        else
                        {
                            _eventTrackerService.TrackUnexpectedApiResponse(response, AppGlobals.ToDictionary());
                        }
                    }
                    else
                    {
                        // Comparing a null ClosingDate gives false, so a listing without a closing
                        // date never blocks registration. Returning here still runs the finally
                        // block.
                        if (SelectedProperty.ClosingDate < DateTime.Now)
                        {
                            await _messageDialog.AlertAsync(ClosingDateText, ClosingDateTitleText,
                                "OK");
                            return;
                        }
                        var response = await _propertyTrackService.RegisterNoteOfInterest(propertyId);

                        if (response.IsSuccessStatusCode)
                        {
                            // IsPropertyTracked is set first so that the UserNotedInterest setter
                            // computes EnableTrackProperty from the new tracked state.
                            IsPropertyTracked = true;
                            UserNotedInterest = true;
                            _appMessagingCenter.PublishRefreshSavedPropertiesMessage(this);
                            _eventTrackerService.TrackEvent("NotedInterest");
                            _eventTrackerService.TrackEvent("PropertyTracked");
                            _eventTrackerService.TrackEvent("PropDetails_AddNoteOfInterest");
                        }
                        else
                        {
                            _eventTrackerService.TrackUnexpectedApiResponse(response, AppGlobals.ToDictionary());
                        }
                    }
                }
                else
                {
                    await NavigateToPropertyDetailsViaLogIn();
                }
            }

            finally
            {
                _messageDialog.HideLoadingDialog();
            }
        }
        /// <summary>
        /// Owners can never track. A tracked listing with a noted interest cannot be untracked
        /// here, because withdrawing interest does that. Otherwise any non-owner can toggle
        /// tracking.
        /// </summary>
        private bool CanTrackProperty()
        {
            if (IsPropertyTracked)
            {
                return !UserNotedInterest && IsNotPropertyOwner;
            }

            return IsNotPropertyOwner;
        }

        /// <summary>
        /// Toggles tracking for a logged-in user; a logged-out user goes to login.
        /// ExecuteWithLoadingIndicator may return null, so the response is null-checked. On failure
        /// the flag is set back to its state before the call and the response is reported.
        /// </summary>
        private async Task TrackProperty()
        {
            var propertyId = SelectedProperty.Id;
            if (AuthenticationHelper.LoggedInUser.IsLoggedIn)
            {
                if (IsPropertyTracked)
                {
                    var response = await ExecuteWithLoadingIndicator(_propertyTrackService.RemoveTrack(propertyId));

                    if (response != null && response.IsSuccessStatusCode)
                    {
                        IsPropertyTracked = false;
                        _appMessagingCenter.PublishRefreshSavedPropertiesMessage(this);
                        _eventTrackerService.TrackEvent("PropertyTrackRemoved", _salesChannelTrackingData);
                        _messageDialog.ShowSnackbar("This property has been removed from your saved properties");
                        return;
                    }

                    IsPropertyTracked = true;
                    _eventTrackerService.TrackUnexpectedApiResponse(response, AppGlobals.ToDictionary());
                    return;
                }

                {
                    var response = await ExecuteWithLoadingIndicator(_propertyTrackService.Track(propertyId));

                    if (response != null && response.IsSuccessStatusCode)
                    {
                        IsPropertyTracked = true;
                        _appMessagingCenter.PublishRefreshSavedPropertiesMessage(this);
                        _eventTrackerService.TrackEvent("PropertyTracked", _salesChannelTrackingData);
                        _messageDialog.ShowSnackbar("This property has been added to your saved properties");
                        return;
                    }

                    IsPropertyTracked = false;
                    _eventTrackerService.TrackUnexpectedApiResponse(response, AppGlobals.ToDictionary());
                }
            }
            else
            {
                await NavigateToPropertyDetailsViaLogIn();
            }
        }

        /// <summary>
        /// Downloads the certificate PDF under the file name taken from the URL's last path
        /// segment, for example "report.pdf", and then opens it. A blank URL, an empty local file
        /// name or any exception, including a malformed URI, ends in a toast that uses EpcTitle.
        /// </summary>
        private async Task ViewEpc()
        {
            _eventTrackerService.TrackEvent("ViewedPropertyEPC");
            
            try
            {
                if (string.IsNullOrWhiteSpace(_epcUrl))
                {
                    _messageDialog.ShowToast(EpcTitle + " document is not available");
                    return;
                }

                var fileUri = new Uri(_epcUrl);
                var filename = Path.GetFileName(fileUri.LocalPath);
                var localFileName = await _pdfHandler.DownloadPdf(_epcUrl, filename);
                
                if (!string.IsNullOrWhiteSpace(localFileName))
                {
                    _pdfHandler.ViewPdf(localFileName);
                }
                else
                {
                    _messageDialog.ShowToast("Unable to retrieve " + EpcTitle + " document");
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error has occured while opening PDF");
                _eventTrackerService.TrackException(ex, EventAreaTypes.DISCRETIONARY, "PropertyDetailsViewModel.ViewEPC");
                _messageDialog.ShowToast("Unable to retrieve " + EpcTitle + " document");
            }
        }

        /// <summary>
        /// Opens a fixed information page in the native web view.
        /// </summary>
        private async Task ViewReservingAProperty()
        {
            _eventTrackerService.TrackEvent("PropDetails_ViewReserveTheProperty");

            var dic = new Dictionary<string, object>
            {
                {"PageTitle", "Reserving A Property"},
                {"Url", "https://www.estateagency.example/terms/information-for-a-prospective-tenant"}
            };

            await _navigationService.Navigate<NativeWebViewModel>(dic);
        }

        /// <summary>
        /// Turns the tenancy data into display strings for the tenancy-info screen. A null or zero
        /// deposit gives empty text, a missing available-from date reads "Immediately", and unset
        /// yes/no fields default to false.
        /// </summary>
        private async Task ShowTenancyInfo()
        {
            if (SelectedProperty?.Tenancy == null)
                return;

            _eventTrackerService.TrackEvent("ViewedTenancyInfo");

            var t = SelectedProperty.Tenancy;

            decimal deposit = t.Deposit ?? 0;
            var depText = string.Empty;
            if (deposit > 0)
            {
                depText = IoC.Container.Get<IPriceFormatter>().From(deposit, t.RentFrequency) ?? "";
            }

            string availableFrom = t.AvailableFrom == null ? "Immediately": IoC.Container.Get<IDateFormatter>().ToString((DateTime)t.AvailableFrom, DateTimeFormat.EventDateMonthandTime);

            var dic = new Dictionary<string, object>
            {
                {"Deposit", depText},
                {"TaxBand", t.TaxBand.ToString()},
                {"Furnished", t.Furnished.ToFriendly()},
                {"Terms", t.LettingTerms.HasValue ? t.LettingTerms.ToFriendly() : string.Empty},
                {"AvailableFrom", availableFrom},
                {"StudentLet", t.StudentLet.GetValueOrDefault()},
                {"Shared", t.Shared.GetValueOrDefault()},
                {"PetsPermitted", t.PetsPermitted.GetValueOrDefault()},
                {"SmokersPermitted", t.SmokersPermitted.GetValueOrDefault()},
            };

            await _navigationService.Navigate<Property.ViewModels.TenancyInfoViewModel>(dic);
        }               

        /// <summary>
        /// The share link is BaseUrl, then "property-to-rent/" or "property-for-sale/", then the
        /// id; for example id 42 to let gives BaseUrl + "property-to-rent/42". No separator is
        /// inserted, so BaseUrl is expected to end with one.
        /// </summary>
        private async Task SharePropertyUrl()
        {
            if (SelectedProperty == null)
                return;

            var searchPath = SelectedProperty.ToLet ? "property-to-rent/" : "property-for-sale/";

            string propertyUrl = $"{_siteConfig.BaseUrl}{searchPath}{SelectedProperty.Id}";

            await _deviceService.OpenShare(propertyUrl, SelectedProperty.Address);

            // The tracking data is null if Initialize did not finish, in which case the share
            // happens without the event.
            if (_salesChannelTrackingData != null)
            {
                _eventTrackerService.TrackEvent("SharedPropertyUrl", _salesChannelTrackingData);
            }
        }

        private async Task Show3DTour()
        {
            _eventTrackerService.TrackEvent("Viewed3DTour");
            
            string uri = SelectedProperty.VideoTourUrl;

            if (uri.StartsWith("http://virtualtour.focalagent.com"))
            {
                uri = uri.Replace("http://", "https://");
            }

            var parameters = new Dictionary<string, object>
            {
                {"Url", uri}, {"PageTitle", "3D tour"}, {"EnableRotation", true}
            };
            await _navigationService.Navigate<NativeWebViewModel>(parameters);
        }

        /// <summary>
        /// Checks connectivity only; whether a tour URL exists is decided by ShowVideoTourLink in
        /// the view.
        /// </summary>
        private bool CanShow3DTour()
        {
            return CheckOnlineStatus();
        }

        /// <summary>
        /// Static disclaimer text for virtual viewings; the title comes from the app resources and
        /// the body is fixed.
        /// </summary>
        public static string DisclaimerForVirtualViewingsTitle => AppResources.DisclaimerForVirtualViewingsTitle;

        public static string DisclaimerForVirtualViewingsDescription => "If you choose to make an offer solely based on a virtual viewing, then Dranono does not accept any liability for errors in the information provided, including but not limited to, measurements, photography and video content in the event that a physical valuation has not been carried out.\n\nShould you decide to make an offer on a property, you accept that any representations made in relation to the property may be based on virtual information provided by the Vendor. In the event that the valuation was carried our virtually, Dranono is not responsible for this information or its accuracy.\n\nIf in any doubt, you should make additional enquiries before completion.";


        /// <summary>
        /// Fails only when loading has finished but no listing is assigned, and shows an alert in
        /// that case. Before loading it always passes.
        /// </summary>
        private bool CheckPropertyAvailability()
        {
            if (SelectedProperty == null && PropertyDetailsCalled)
            {
                _messageDialog.Alert("Sorry, more information is not available at the moment.Please try later.", null,
                    "OK");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows an offline alert and returns false when there is no internet connection. The
        /// command checks call it on every evaluation.
        /// </summary>
        private bool CheckOnlineStatus()
        {
            if (!_connectivityService.IsInternetConnected())
            {
                _messageDialog.Alert("Sorry, this feature is not available offline. Please go online and try again.", null,
                    "OK");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Connectivity is checked first, so when offline only the offline alert appears and the
        /// availability alert is skipped.
        /// </summary>
        private bool UserAndPropertyStatusCheck()
        {
            if (!CheckOnlineStatus())
                return false;

            if (!CheckPropertyAvailability())
                return false;

            return true;
        }
    }
}
