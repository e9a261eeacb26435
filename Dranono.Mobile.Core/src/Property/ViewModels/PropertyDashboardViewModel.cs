/*
 * Drives a dashboard page for one property held in SelectedProperty, which is assigned from
 * outside or replaced by MessagingCenter events. LoadPageData derives the status text and
 * visibility flags from that property, then awaits SetSoldPropertyInfo and SetActivePropertyInfo
 * in turn to fill the buyer, offer-accepted date and thumbnail. The two share state with the
 * commands: _soldPropertyOfferId, set while loading a sold property, is what NavigateToNegotiation
 * later looks for among the offers. The constructor registers the two message subscriptions and
 * CleanupPage removes them.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ELDALIA.Mobile.PushNotifications.Contract.Helpers;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Offers.Constants;
using Dranono.Mobile.Core.Offers.ViewModels;
using Dranono.Mobile.Core.Property.Constants;
using Dranono.Mobile.Core.Property.ViewModels.PriceChange;
using Dranono.Mobile.Core.PropertySearch.ViewModels;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Extensions;
using Dranono.Mobile.Services.Offers.Models.Domain;
using Dranono.Mobile.Services.Offers.Models.Response;
using Dranono.Mobile.Services.Offers.Services;
using Dranono.Mobile.Services.Offers.Services.Interfaces;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Domain.Interface;
using Dranono.Mobile.Services.Property.Models.Extensions;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.Property.Services;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Attributes;
using Dranono.Mobile.Shared.Common.Helpers;
using Refit;
using Xamarin.Forms;

namespace Dranono.Mobile.Core.Property.ViewModels
{
    public class PropertyDashboardViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once from the IoC container in the constructor and used for every network call
        /// in this view model.
        /// </summary>
        private readonly IPropertyService _propertyService;
        private readonly IOfferService _offerService;
        private readonly IPriceChangeRequestService _priceChangeRequestService;
        private readonly IOffersNavigationService _offersNavigationService;

        #region Fields

        /// <summary>
        /// Offer id taken from the sold-property response. It stays 0 until SetSoldPropertyInfo
        /// gets content, and NavigateToNegotiation matches offers against it.
        /// </summary>
        private int _soldPropertyOfferId;
        private bool _isSoldOrCompleted;
        private bool _showContractsExchangedDate;
        private bool _showDateSaleAgreed;
        private PropertyModel _selectedProperty;
        private string _propertyStatus;
        private string _leadBuyer;
        private string _offerAcceptedDateFormatted;
        private string _contractsExchangedDateFormatted;
        private bool _showChangePrice;
        private bool _showViewAdvert;
        private bool _showViewNegotiation;
        private string _imageUrl;

        #endregion

        #region Commands

        [WatchConnectionAttribute]
        public Command NavigateToChangePriceCommand { get; set; }
        public Command NavigateToPerformanceReportCommand  { get; set; }
        public Command NavigateToViewAdvertCommand { get; set; }
        public Command NavigateToNegotiationCommand { get; set; }
        public Command ShareCommand { get; set; }
        #endregion

        public PropertyDashboardViewModel()
        {
            _propertyService = IoC.Container.Get<IPropertyService>();
            _offerService = IoC.Container.Get<IOfferService>();
            _priceChangeRequestService = IoC.Container.Get<IPriceChangeRequestService>();
            _offersNavigationService = IoC.Container.Get<IOffersNavigationService>();
            // The change-price command can only execute while IsOnline; NavigateToChangePrice also
            // checks IsOnline itself and shows an offline alert.
            NavigateToChangePriceCommand = RateLimitCommandWrapper.Create(async () => await NavigateToChangePrice(), () => IsOnline);
            NavigateToPerformanceReportCommand = RateLimitCommandWrapper.Create(async () => await NavigateToPerformanceReportForProperty());
            NavigateToViewAdvertCommand = RateLimitCommandWrapper.Create(async () => await NavigateToViewAdvert());
            NavigateToNegotiationCommand = RateLimitCommandWrapper.Create(async () => await NavigateToNegotiation());
            // SelectedProperty is read when the command runs, not when it is created, so it must
            // be non-null at that point; a faulted share task is passed to HandleFault with the
            // method name.
            ShareCommand = RateLimitCommandWrapper.Create(() => ShareHelper.SharePropertyUrlAsync(SelectedProperty.IsToLet, SelectedProperty.Id, SelectedProperty.Address).HandleFault(nameof(ShareHelper.SharePropertyUrlAsync)));

            // The handlers below capture only this weak reference, not this, so MessagingCenter's
            // closures do not keep the view model alive.
            var weakSelf = new WeakReference(this);

            // Unsubscribing first leaves at most one PropertyUpdated handler registered for this
            // instance.
            MessagingCenter.Unsubscribe<IPropertyModel>(this, PropertyConstants.MessageCenterEvents.PropertyUpdated);
            MessagingCenter.Subscribe<IPropertyModel>(this, PropertyConstants.MessageCenterEvents.PropertyUpdated, sender =>
            {
                if (!weakSelf.IsAlive)
                    return;

                var self = weakSelf.Target as PropertyDashboardViewModel;

                if (self == null)
                    return;

                // Assigning through the property setter also replaces ImageUrl with the new
                // model's ImageUrl.
                self.SelectedProperty = (PropertyModel)sender;

            });

            MessagingCenter.Unsubscribe<BaseOfferModel>(this, OfferConstants.MessageCenterEvents.OfferUpdated);
            // On an offer update, every property is reloaded and the one whose Id equals
            // sender.PropertyId becomes SelectedProperty; if none matches, FirstOrDefault gives
            // null and the selection is cleared.
            MessagingCenter.Subscribe<BaseOfferModel>(this, OfferConstants.MessageCenterEvents.OfferUpdated, async sender =>
            {
                if (!weakSelf.IsAlive)
                    return;

                var self = weakSelf.Target as PropertyDashboardViewModel;

                try
                {
                var activeProperties = await self._propertyService.GetProperties(PropertyServiceOptionsHelper.UserTaskJson);

                // A response without content leaves the current selection unchanged.
                if (activeProperties.Content == null)
                    return;

                // The mapped list is grouped, so SelectMany flattens every group before searching
                // by Id.
                var properties = activeProperties.Content.Properties.ToList().MapToPropertyGroupList();
                var selectedProperty = properties.SelectMany(x => x).FirstOrDefault(x => x.Id == sender.PropertyId);

                self.SelectedProperty = (PropertyModel)selectedProperty;
                }
                catch (Exception e)
                {
                    // The async lambda has no awaiting caller, so any exception from the fetch or
                    // the cast is handled here.
                    e.HandleUnexpectedError();
                }
            });
        }

        /// <summary>
        /// With no SelectedProperty nothing is set, yet the load still reports true. The status
        /// text is "Property Let" for to-let properties and "Not Marketed" for any other.
        /// </summary>
        protected override async Task<bool> LoadPageData()
        {
            if (SelectedProperty != null)
            {
                PropertyStatus = SelectedProperty.IsToLet ? "Property Let" : "Not Marketed";
                IsSoldOrCompleted = SelectedProperty.IsSoldOrCompleted;

                if (IsSoldOrCompleted)
                {
                    // The exchange date is shown only for a sold or completed property that has
                    // one, and it is formatted in the property's own time zone.
                    if (SelectedProperty.ContractsExchangedDate.HasValue)
                    {
                        ShowContractsExchangedDate = true;
                        ContractsExchangedDateFormatted = SelectedProperty.ContractsExchangedDate?.GetDateTimeExtended(
                            SelectedProperty.PropertyTimeZone).ToString(DateTimeFormat.PropertyPageLongDateTime, 
                            DateFormatStyle.Uppercase) ?? string.Empty;
                    }                    
                }
                // The sale-agreed row is the inverse of the contracts-exchanged row, so only one
                // of the two dates is shown.
                ShowDateSaleAgreed = !ShowContractsExchangedDate;

                // An unsold property shows change price and view advert; a sold or completed one
                // shows view negotiation instead. ShowChangePrice's getter also hides it in demo
                // mode.
                ShowChangePrice = !SelectedProperty.IsSoldOrCompleted;
                ShowViewAdvert = !SelectedProperty.IsSoldOrCompleted;
                ShowViewNegotiation = SelectedProperty.IsSoldOrCompleted;

                // The calls run one after another. Each shows and hides its own loading dialog,
                // and the sold call must finish first so _soldPropertyOfferId is set.
                await SetSoldPropertyInfo(SelectedProperty.IsSoldOrCompleted);
                await SetActivePropertyInfo(SelectedProperty.Id);
            }
            return true;
        }

        /// <summary>
        /// Returns at once for a property that is not sold or completed, so the offer id, buyer and
        /// date keep their earlier values. An unsuccessful status is only tracked; any content in
        /// the response is still used.
        /// </summary>
        private async Task SetSoldPropertyInfo(bool isSoldOrCompleted)
        {
            if (!isSoldOrCompleted) return;

            try
            {
                MessageDialog.ShowLoadingDialog(MessageConstants.LoadingMessage, MessageDialogMaskType.Black);

                var propertyResponse = await _propertyService.GetSoldProperty(SelectedProperty.Id);
                if (!propertyResponse.IsSuccessStatusCode)
                {
                    EventTracker.TrackUnexpectedApiResponse(propertyResponse, AppGlobals.ToDictionary());
                }
              
                var soldProperty = propertyResponse.Content;

                if (soldProperty != null)
                {
                    _soldPropertyOfferId = soldProperty.OfferId;

                    // The offer id is stored on the current thread, while the bound buyer and date
                    // properties are set on the main thread. A null converted date falls back to
                    // an empty string.
                    Device.BeginInvokeOnMainThread(() =>
               {
                   LeadBuyer = soldProperty.BuyerName;
                   OfferAcceptedDateFormatted = soldProperty.OfferAcceptedDate
                       .GetDateTimeExtended(SelectedProperty.PropertyTimeZone)
                       ?.ToString(DateTimeFormat.PropertyPageLongDateTime, DateFormatStyle.Uppercase) 
                       ?? string.Empty;
               });
                }
            }
            catch (Exception e)
            {
                e.HandleUnexpectedError();
            }
            finally
            {
                // Runs on every path through the try, including after a thrown error, so the
                // dialog opened above is always hidden.
                MessageDialog.HideLoadingDialog();
            }
        }

        /// <summary>
        /// Fetches the active-property details and uses the first image's Url as ImageUrl. That
        /// overwrites the value the SelectedProperty setter copied from the model.
        /// </summary>
        private async Task SetActivePropertyInfo(int selectedPropertyId)
        {
            try
            {
                MessageDialog.ShowLoadingDialog(MessageConstants.LoadingMessage, MessageDialogMaskType.Black);

                var activeProperty = await _propertyService.GetActivePropertyDetails(PropertyServiceOptionsHelper.UserTaskJson, selectedPropertyId);
                // No content ends the method. The error is recorded only when the status is
                // unsuccessful and the response yields an exception; otherwise it returns
                // silently.
                if (activeProperty.Content == null)
                {
                    var ex = activeProperty.FailedException();

                    if (!activeProperty.IsSuccessStatusCode && ex != null)
                        ErrorHandler.TrackError(ex, TrackedErrorTypes.UnexpectedError);

                    return;
                }

                var property = activeProperty.Content;

                // Only the first image is used; with no images, ImageUrl keeps its current value.
                if (property.Images != null && property.Images.Count() > 0)
                {
                    var thumbnail = property.Images.First();
                    ImageUrl = thumbnail.Url;
                }
            }
            catch (Exception e)
            {
                e.HandleUnexpectedError();
            }
            finally
            {
                MessageDialog.HideLoadingDialog();
            }
        }

        #region Public 

        /// <summary>
        /// Removes the same two subscriptions the constructor registers.
        /// </summary>
        public override void CleanupPage()
        {
            base.CleanupPage();
            MessagingCenter.Unsubscribe<IPropertyModel>(this, PropertyConstants.MessageCenterEvents.PropertyUpdated);
            MessagingCenter.Unsubscribe<BaseOfferModel>(this, OfferConstants.MessageCenterEvents.OfferUpdated);
        }

        /// <summary>
        /// For a for-sale property with price-change requests enabled, the page chosen depends on
        /// two lookups: a pending request opens the existing-request page, otherwise active offers
        /// open the unable-to-submit page, otherwise the first step of a new request. Every other
        /// case opens ChangePriceViewModel.
        /// </summary>
        public async Task NavigateToChangePrice()
        {
            if (!IsOnline)
            {
                MessageDialog.ErrorAlert(MessageConstants.WorkingOfflineMessage.WorkingOffline, null);
                return;
            }

            if (SelectedProperty.IsForSale && SiteConfig.EnablePriceChangeRequest)
            {
                try
                {
                    MessageDialog.ShowLoadingDialog(MessageConstants.LoadingMessage, MessageDialogMaskType.Black);

                    // Both lookups run before deciding, even when a pending request alone would
                    // settle the route. Failed responses come back as null or false and fall
                    // through; only a thrown exception reaches the catch and its alert.
                    var existingPriceRequest = await GetPendingPriceChangeRequest();

                    var hasActiveOffers = await HasActiveOffers();

                    // For example, a pending request together with active offers opens the
                    // existing-request page, because it is checked first.
                    if (existingPriceRequest != null)
                    {
                        Navigator.NavigateToNative<ExistingPropertyPriceChangeViewModel>(new
                        {
                            PriceChangeRequest = existingPriceRequest
                        });
                    }
                    else if(hasActiveOffers)
                    {
                        Navigator.NavigateToNative<UnableToSubmitPriceChangeRequestViewModel>(new
                        {
                            UnableToSubmitPriceChangeRequestViewModel = hasActiveOffers
                        });
                    }
                    else
                    {
                        EventTracker.TrackEvent(MyPropertyConstants.TrackingEvents.ChangePriceStarted);

                        Navigator.NavigateToNative<PropertyPriceChangePart1ViewModel>(new { SelectedProperty });
                    }
                }
                catch (Exception e)
                {
                    EventTracker.TrackException(e, EventAreaTypes.PriceChange, $"{nameof(PropertyDashboardViewModel)}.{nameof(NavigateToChangePrice)}");
                    await MessageDialog.ErrorAlertAsync("We could not confirm the status of a existing price change request, please close the app and try again");
                }
                finally
                {
                    MessageDialog.HideLoadingDialog();
                }
            }
            else
            {
                Navigator.Navigate<ChangePriceViewModel>(nameof(SelectedProperty), SelectedProperty);
            } 
        }

        /// <summary>
        /// A 404 gives null with no report, and any other failure is reported before giving null. A
        /// successful response is returned only when its status is SubmittedToNegotiator; any other
        /// status gives null, so a new request can be started.
        /// </summary>
        private async Task<PriceChangeRequestResponseModel> GetPendingPriceChangeRequest()
        {
            var priceChangeRequestResponseModel = await _priceChangeRequestService.GetPropertyPriceChangeRequestDetails(PriceChangeServiceOptionsHelper.UserTaskJson, SelectedProperty.Id);
            if (!priceChangeRequestResponseModel.IsSuccessStatusCode)
            {
                if (priceChangeRequestResponseModel.StatusCode != HttpStatusCode.NotFound)
                {
                    ErrorHandler.HandleServiceException(priceChangeRequestResponseModel.FailedException(),
                        string.Empty);
                }
                return null;
            }

            if (priceChangeRequestResponseModel.Content.RequestStatus == PriceChangeRequestStatus.SubmittedToNegotiator)
            {
                return priceChangeRequestResponseModel.Content;
            }
            return null;
        }

        /// <summary>
        /// True when any of the three offer lists has an entry. A failed request gives false, which
        /// allows the new-request path; a 404 is not reported.
        /// </summary>
        private async Task<bool> HasActiveOffers()
        {
            var response = await IndicateActivityDuringTask(_offerService.GetOffers(SelectedProperty.Id));
            if (!response.IsSuccessStatusCode)
            {
                if (response.StatusCode != HttpStatusCode.NotFound)
                {
                    ErrorHandler.HandleServiceException(response.FailedException(),
                        string.Empty);
                }
                return false;
            }

            return response.Content.OffersAwaitingAction.Any()
                    || response.Content.OffersAwaitingResponse.Any()
                    || response.Content.OffersHistoryAccepted.Any();
        }

        /// <summary>
        /// Opens the performance report for this property only, with multiple-property selection
        /// turned off.
        /// </summary>
        public async Task NavigateToPerformanceReportForProperty()
        {
            await Navigator.NavigateToNativeAsync<PerformanceReportViewModel>(new
            {
                SelectedProperty = SelectedProperty,
                IsHomepage = false,
                DisableMultiplePropertySelection = true
            });
        }


        public async Task NavigateToViewAdvert()
        {
            EventTracker.TrackEvent(MyPropertyConstants.TrackingEvents.ViewAdvert);
            await Navigator.NavigateToNativeAsync<PropertyDetailsViewModel>(new        
            {
                PropertyId = SelectedProperty.Id
            });
        }

        /// <summary>
        /// Loads the offers, maps them in the property's time zone and opens the negotiation for
        /// the offer whose Id equals _soldPropertyOfferId. If nothing matches, it does nothing. On
        /// failure, an error is raised only when the response carries an inner exception.
        /// </summary>
        public async Task NavigateToNegotiation()
        {
            var offers = await IndicateActivityDuringTask(_offerService.GetOffers(SelectedProperty.Id));
            if (!offers.IsSuccessStatusCode)
            {
                if (offers.Error?.InnerException != null)
                {
                    ErrorHandler.HandleUnexpectedError(offers.Error?.InnerException);
                }
                return;
            }

            var mappedOffers = offers.Content.MapToOfferGroups(SelectedProperty.PropertyTimeZone);
            var soldOffer = mappedOffers.FirstOrDefault(x => x.Id == _soldPropertyOfferId);

            if (soldOffer != null)
            {
                // The tracking event records whether the sold offer is a letting or a sale.
                var salesChannel = soldOffer.IsToLet ? SalesChannel.LettingOffer.ToString() : SalesChannel.SaleOffer.ToString();

                var trackingData = new System.Collections.Generic.Dictionary<string, string>()
                {
                    { TrackingPropertyNames.SalesChannel, salesChannel }
                };

                EventTracker.TrackEvent(OffersTrackingConstants.Events.PropertyDashboardWebView, trackingData);

                await _offersNavigationService.NavigateToOfferNegotiation(soldOffer.Id);
            }
        }
                
        #endregion

        #region Properties

        public bool IsSoldOrCompleted
        {
            get => _isSoldOrCompleted;
            set => RaiseAndUpdate(ref _isSoldOrCompleted, value);
        }

        public bool ShowContractsExchangedDate
        {
            get => _showContractsExchangedDate;
            set => RaiseAndUpdate(ref _showContractsExchangedDate, value);
        }

        public bool ShowDateSaleAgreed
        {
            get => _showDateSaleAgreed;
            set => RaiseAndUpdate(ref _showDateSaleAgreed, value);
        }

        public PropertyModel SelectedProperty
        {
            get => _selectedProperty;
            // Besides raising the change, the setter copies the model's ImageUrl, or null when the
            // value is null.
            set {
                RaiseAndUpdate(ref _selectedProperty, value);
                ImageUrl = value?.ImageUrl;
            }
        }

        public string PropertyStatus
        {
            get => _propertyStatus;
            set => RaiseAndUpdate(ref _propertyStatus, value);
        }

        public string LeadBuyer
        {
            get => _leadBuyer;
            set => RaiseAndUpdate(ref _leadBuyer, value);
        }

        public string OfferAcceptedDateFormatted
        {
            get => _offerAcceptedDateFormatted;
            set => RaiseAndUpdate(ref _offerAcceptedDateFormatted, value);
        }

        public string ContractsExchangedDateFormatted
        {
            get => _contractsExchangedDateFormatted;
            set => RaiseAndUpdate(ref _contractsExchangedDateFormatted, value);
        }

        public bool ShowChangePrice
        {
            // Demo mode hides the button whatever value was stored.
            get => _showChangePrice && !AppGlobals.EnableDemoMode;
            set => RaiseAndUpdate(ref _showChangePrice, value);
        }

        public bool ShowViewAdvert
        {
            get => _showViewAdvert;
            set => RaiseAndUpdate(ref _showViewAdvert, value);
        }

        public bool ShowViewNegotiation
        {
            get => _showViewNegotiation;
            set => RaiseAndUpdate(ref _showViewNegotiation, value);
        }

        public string ImageUrl
        {
            get => _imageUrl;
            set => RaiseAndUpdate(ref _imageUrl, value);
        }
        #endregion 
    }
}
