/*
 * Gives static access to navigation by wrapping an INavigationService, and keeps a remembered
 * current page and root view-model type in static fields. Push methods either await the service,
 * block on Wait, or queue the call onto the main thread with errors only logged. Pop methods take
 * a view-model type and hand it to UpdateBackStack. NavigateToMainApp loads the user's properties,
 * refreshes user and valuation info, then queues NavigateToDashboard on the main thread. Failed
 * responses go through HandlePropertiesResponseException, which picks the Home or login-timeout
 * screen. NavigateToOffer picks a rentals flow or a web view with parameters, depending on the
 * offer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FFImageLoading;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using NLog;
using Dranono.Mobile.Core.Appointments.ViewModels;
using Dranono.Mobile.Core.Common.Extensions;
using Dranono.Mobile.Core.Common.Helpers;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Core.Messaging.ViewModels;
using Dranono.Mobile.Core.Offers.ViewModels;
using Dranono.Mobile.Core.Property.ViewModels;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Domain.Interface;
using Dranono.Mobile.Services.Property.Models.Extensions;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Services.Viewings.Models.Domain;
using Xamarin.Essentials;
using Xamarin.Forms;
using IoC = Dranono.Mobile.Services.InversionOfControl.IoC;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Helpers;
using Dranono.Mobile.Services.Offers.Services;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Core.WebViews;
using Dranono.Mobile.Core.ViewRegistration;
using ELDALIA.Mobile.PushNotifications.Contract;
// ReSharper disable UnusedAnonymousMethodSignature

namespace Dranono.Mobile.Core
{
    /// <summary>
    /// OBSOLETE SEE NAVIGIATIONSERVICE
    /// </summary>
    [Obsolete("NavigiationService should be used for new Native views")]
    public static class Navigator
    {
        /// <summary>
        /// Logger for navigation outcomes and failed responses.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// These fields are resolved once, when the class is first used, so INavigationService,
        /// IEventTrackerService and IUrlProvider must already be registered in Mvx.IoCProvider. If
        /// a resolve fails, the type initializer fails and every later use of Navigator throws
        /// TypeInitializationException.
        /// </summary>
        private static readonly INavigationService NavigationService = Mvx.IoCProvider.Resolve<INavigationService>();
        private static readonly IEventTrackerService EventTrackingService = Mvx.IoCProvider.Resolve<IEventTrackerService>();
        private static readonly IUrlProvider UrlProvider = Mvx.IoCProvider.Resolve<IUrlProvider>();
        /// <summary>
        /// Only stored by SetCurrentPage and returned by GetCurrentPage; no navigation method here
        /// reads it.
        /// </summary>
        private static Page currentPage = null;
        /// <summary>
        /// Root view-model type used by PopToRootView; SetCurrentRootViewModel only lets null or an
        /// MvxViewModel subclass in.
        /// </summary>
        private static Type currentRootViewModel = null;

        public static void SetCurrentPage(Page page)
        {
            currentPage = page;
        }

        public static int NavigationStackCount()
        {
            return NavigationService.DepthOfNavigationStack();
        }

        /// <summary>
        /// Returns the first view-model type in the provided list which currently has a page instance in Xamarin.Forms' navigation stack.
        /// </summary>
        /// <param name="viewModelTypes">An list.. 
        /// Note: elements earlier in the list get a higher priority than those lower down.</param>
        public static Type GetFirstAvailableRootViewModel(List<Type> viewModelTypes)
        {
            // FirstOrDefault tests the types in list order. For [A, B] with both in the stack, A
            // is returned. The result is null when the list is empty or no type is in the stack.
            var result = viewModelTypes.FirstOrDefault(vmt => NavigationService.ViewModelInNavigationStack(vmt));

            return result;
        }

        public static Page GetCurrentPage()
        {
            return currentPage;
        }

        public static Type GetCurrentRootViewModel()
        {
            return currentRootViewModel;
        }

        public static void SetCurrentRootViewModel(Type rootViewModel)
        {
            // A type that is not an MvxViewModel subclass is ignored and the previous value stays;
            // null clears the value.
            if (rootViewModel == null || rootViewModel.IsSubclassOf(typeof(MvxViewModel)))
            {
                currentRootViewModel = rootViewModel;
            }
        }

        public static void ClearCurrentRootViewModel()
        {
            currentRootViewModel = null;
        }

        public static bool IsCurrentRootViewModelDefined()
        {
            return currentRootViewModel != null;
        }

        public static void NavigateToPopup<TViewModel>(Dictionary<string, object> data = null) where TViewModel : BasePopupViewModel
        {
            // In demo mode an unsupported popup is skipped. IsViewModelDemoSupported has already
            // shown the alert, so this only returns.
            if (AppGlobals.EnableDemoMode && !IsViewModelDemoSupported<TViewModel>())
            {
                return;
            }

            Navigate<TViewModel>(data);
        }

        public static async Task NavigateToNativeAsync<TViewModel>(Dictionary<string, object> data = null) where TViewModel : NativeBaseViewModel
        {
            await NavigationService.Navigate<TViewModel>(data);
        }

        public static void NavigateToNative<TViewModel>(Dictionary<string, object> data = null) where TViewModel : NativeBaseViewModel
        {
            // Blocks the calling thread until the navigation task finishes. A failure surfaces as
            // an AggregateException from Wait.
            NavigationService.Navigate<TViewModel>(data).Wait();
        }

        /// <summary>
        /// These two take the data as an object whose properties are the entries, e.g.
        /// new { PropertyId = 5 }.
        /// </summary>
        public static void NavigateToNative<TViewModel>(object data) where TViewModel : NativeBaseViewModel
            => NavigateToNative<TViewModel>(ToDictionary(data));

        public static Task NavigateToNativeAsync<TViewModel>(object data) where TViewModel : NativeBaseViewModel
            => NavigateToNativeAsync<TViewModel>(ToDictionary(data));

        /// <summary>
        /// Uses reflection over the object's public instance properties, so new { PropertyId = 5 }
        /// becomes an entry "PropertyId" with value 5. A null argument throws
        /// NullReferenceException on GetType.
        /// </summary>
        private static Dictionary<string, object> ToDictionary(object data)
            => data.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(data));

        public static void Navigate<TViewModel>() where TViewModel : ViewModel
        {
            // Passes a null dictionary, so the view model gets no parameters.
            Navigate<TViewModel>(null);
        }

        public static void Navigate<TViewModel>(string propertyName, object propertyValue, bool isModal = false, Action action = null, bool useMainPage = false) where TViewModel : ViewModel
        {
            // Wraps the single name/value pair in a one-entry dictionary. The optional flags are
            // passed through unchanged.
            Navigate<TViewModel>(new Dictionary<string, object>
            {
                { propertyName, propertyValue }
            }, isModal, action, useMainPage);
        }
        public static void Navigate<TViewModel>(Dictionary<string, object> data, bool isModal = false, Action action = null, bool useMainPage = false) where TViewModel : ViewModel
        {
            // The work is queued to the main thread and not awaited, so this method returns before
            // navigation starts. Wait then runs inside the queued action, and any exception is
            // logged rather than rethrown to the caller.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    NavigationService.Navigate<TViewModel>(data).Wait();
                    Logger.Debug("Completed Navigate<{0}>", typeof(TViewModel).FullName);
                }

                catch (Exception ex)
                {
                    Logger.Error(ex, "Error Navigating too: <{0}>", typeof(TViewModel).FullName);
                }
            });
        }

        public static async Task NavigateAsync<TViewModel>(Dictionary<string, object> data = null, bool isModal = false, Action action = null, bool useMainPage = false) where TViewModel : ViewModel
        {
            await NavigationService.Navigate<TViewModel>(data);
        }

        public static bool PopToView(Type viewModel)
        {
            bool viewPopped;

            if (viewModel != null && viewModel.IsSubclassOf(typeof(MvxViewModel)))
            {
                // UpdateBackStack receives the target type. Here true only means the type was
                // accepted as an MvxViewModel subclass, not that a matching page was found in the
                // stack.
                NavigationService.UpdateBackStack(viewModel);
                viewPopped = true;
            }
            else
            {
                viewPopped = false;
            }

            return viewPopped;
        }

        public static bool PopToRootView()
        {
            bool viewPopped;

            // With no root stored, nothing is popped and false is returned.
            if (currentRootViewModel != null)
            {
                viewPopped = PopToView(currentRootViewModel);
            }
            else
            {
                viewPopped = false;
            }

            return viewPopped;
        }

        public async static Task PopAsync()
        {
            // GoBackForXFPage runs on a thread-pool thread rather than the calling thread.
            await Task.Run(() =>
            {
                NavigationService.GoBackForXFPage();
            }
            );
        }

        public static void RemoveModal()
        {
            NavigationService.GoBackForXFPage();
        }

        public static void RemovePreviousPageInStack(int pageCount = 1)
        {
            // Goes back once per count, so a count of 0 or less does nothing.
            for (int i = 0; i < pageCount; i++)
            {
                NavigationService.GoBackForXFPage();
            }
        }

        public static bool RemovePagesInStackUntilViewReached(Type view)
        {
            Type viewType = view;

            // A view type is mapped back to its view model by matching the view's Name against the
            // registered view-model-to-view mapping. SingleOrDefault throws if two registered
            // views share that name.
            if (!view.IsSubclassOf(typeof(MvxViewModel)))
            {
                var viewModels = ViewRegistration.ViewRegistration.GetViewModelsToViewsMapping();

                var viewModel = viewModels.SingleOrDefault(v =>
                    v.Value.Name.Equals(view.Name, StringComparison.Ordinal));
                // When nothing matches, SingleOrDefault returns a default pair with a null key,
                // which this comparison detects.
                if (viewModel.Equals(default(KeyValuePair<Type, Type>)))
                    return false;

                viewType = viewModel.Key;
            }

            // -1 means the view model is not in the stack, so nothing is popped and false is
            // returned.
            int positionIdx = NavigationService.PositionOfViewModelInStack(viewType);
            if (positionIdx == -1)
                return false;

            PopToView(viewType);
            Logger.Debug("Completed RemovePagesInStackUntilViewReached({0})", view.FullName);

            return true;
        }

        /// <summary>
        /// Navigate to MainApp
        /// </summary>
        /// <param name="navigationAction"></param>
        /// <param name="navigateToMyProperties">when set, navigates directly to My Properties</param>
        /// <param name="updateValuationsAvailability">when set, checks upcoming valuations availability</param>
        /// <param name="navigateToNotifications">when set, navigates directly to Notifications</param>
        ///  <returns>Task of type <see cref="Task"/>.</returns>
        public static async Task NavigateToMainApp(Action<IList<IPropertyModel>, Page> navigationAction = null, bool navigateToMyProperties = false, bool updateValuationsAvailability = true, bool navigateToNotifications = false)
        {
            // Uses Get rather than TryGet, outside the try block, so a missing tracker
            // registration throws straight to the caller.
            var eventTracker = Dranono.Mobile.Services.InversionOfControl.IoC.Container.Get<IEventTrackerService>();
            try
            {
                // Connectivity is read once before the request, and both branches below use that
                // snapshot.
                var isOnline = Services.ServiceGlobals.IsInternetConnected();
                var response = await (IoC.Container.Get<IPropertyService>()).GetProperties(Services.Offers.Services.PropertyServiceOptionsHelper.UserTaskJson);
                // Because && binds tighter than ||, any unsuccessful response goes to
                // HandlePropertiesResponseException whether online or not. A successful response
                // reaches it only when Content is null while online.
                if (!response.IsSuccessStatusCode || response.Content == null && isOnline)
                {
                    HandlePropertiesResponseException(response);
                    return;
                }
                // Only reachable with a successful status, so this branch shows Home with the
                // offline toast only when Content is null while offline.
                if (!response.IsSuccessStatusCode || response.Content == null && !isOnline)
                {
                    await NavigateToNativeAsync<HomeViewModel>(new Dictionary<string, object> { { "OpeningToastMessage", "You are now offline and some features will not work until you connect." } });
                    return;
                }
                // The returned properties are mapped into grouped models. The value from
                // UpdateUserPropertiesInfo, not the raw response, is what the dashboard receives.
                var sellProperties = response.Content.Properties.ToList().MapToPropertyGroupList();
                var result = ViewModelHelpers.UpdateUserPropertiesInfo(AuthenticationHelper.LoggedInUser, sellProperties);
                // Valuation availability is refreshed only when not going straight to My
                // Properties, the caller asked for it, and the device was online. Otherwise the
                // user's previous flag stays.
                if (!navigateToMyProperties &&
                    updateValuationsAvailability)
                {
                    if (isOnline)
                        AuthenticationHelper.LoggedInUser.UpcomingValuationsAvailable = await ViewModelHelpers.AreUpcomingValuationsAvailable();
                }

                // Runs after the user info and valuation flag are updated, so the tracker sees the
                // new values.
                eventTracker.UpdateUserSessionDetails(AuthenticationHelper.LoggedInUser);
                // Dashboard navigation is queued to the main thread. Exceptions there are not
                // caught by this try block; NavigateToDashboard handles them with its own catch.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    NavigateToDashboard(result, navigationAction, navigateToMyProperties, navigateToNotifications);
                });
            }

            catch (Exception ex)
            {
                // The tracked context records only whether a custom action was supplied. The user
                // sees a generic toast.
                var hasAction = navigationAction != null;
                eventTracker.TrackException(ex, EventAreaTypes.Xamarin, "Navigator.NavigateToMainApp", $"hasAction:{hasAction}", AppGlobals.ToDictionary(true));
                var messageBox = IoC.Container.Get<IMessageDialog>();
                messageBox.ShowToast("An unexpected error has occurred, please try again.");
            }
        }

        public static void NavigateToDashboard(IList<IPropertyModel> properties, Action<IList<IPropertyModel>, Page> navigationAction, bool navigateToMyProperties = false, bool navigateToNotifications = false)
        {
            try
            {
                // Order of precedence: a caller action wins, then notifications, then My
                // Properties (only when at least one property exists), and otherwise Home. The
                // action always receives a null page.
                if (navigationAction != null)
                {
                    navigationAction(properties, null);
                    return;
                }
                else if (navigateToNotifications)
                {
                    NavigateToNative<NotificationsViewModel>();
                }
                else if (navigateToMyProperties && (properties != null) && (properties.Count > 0))
                {
                    NavigateToRootDetailNativePage<PropertyListViewModel>();
                }
                else
                {
                    NavigateToRootDetailNativePage<HomeViewModel>();
                }
            }
            catch (Exception ex)
            {
                var eventTracker = IoC.Container.Get<IEventTrackerService>();
                eventTracker.TrackException(ex, EventAreaTypes.Xamarin, "Navigator.NavigateToDashboard", $"properties:{properties?.Count}", AppGlobals.ToDictionary(true));
                // TryGet with ?. means a missing dialog service cannot throw from inside the catch
                // block.
                var messageBox = IoC.Container.TryGet<IMessageDialog>();
                messageBox?.ShowToast("An unexpected error has occurred, please try again.");
            }
        }


        public static void NavigateToRootDetailNativePage<TViewModel>(Dictionary<string, object> data = null) where TViewModel : NativeBaseViewModel
        {
            // The navigation task is not awaited, so this returns before the page is shown, and
            // failures are not observed here.
            NavigationService.Navigate<TViewModel>(data);
        }

        public static void NavigateToRootDetailPage<TViewModel>(Dictionary<string, object> data = null) where TViewModel : ViewModel
        {
            NavigationService.Navigate<TViewModel>(data);
        }

        private static void HandlePropertiesResponseException(Refit.ApiResponse<Services.Property.Models.Response.DashboardResponseModel> response)
        {
            var eventTracker = Dranono.Mobile.Services.InversionOfControl.IoC.Container.Get<IEventTrackerService>();
            // An authentication error is logged and tracked only when an Error object exists. The
            // user is then sent to Home.
            if (response.IsAuthenticationError())
            {
                if (response.Error != null)
                {
                    Logger.Error(response.Error);
                    eventTracker.TrackException(response.Error, EventAreaTypes.Xamarin, "Navigator.HandlePropertiesResponseException", response.StatusCode.ToString(), AppGlobals.ToDictionary(true));
                }

                MainThread.BeginInvokeOnMainThread(() =>
               {
                   NavigateToRootDetailNativePage<HomeViewModel>();
               });
                return;
            }

            // A timeout or offline failure sends the user to LoginTimeoutViewModel. The navigation
            // is queued before the exception is logged and tracked.
            if (response.FailedException() is TimeoutException || response.FailedException() is OfflineException)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    NavigateToRootDetailPage<LoginTimeoutViewModel>();
                });
                var ex = response.FailedException();
                if (ex != null)
                {
                    Logger.Error(ex);
                    eventTracker.TrackException(ex, EventAreaTypes.Xamarin, "Navigator.HandlePropertiesResponseException", "Timeout/Offline", AppGlobals.ToDictionary(true));
                }
            }
            else
            {
                // Any other failure, including a non-success status that is not an authentication
                // error, is tracked as an unexpected API response and falls back to Home.
                Logger.Error(response.Error);
                eventTracker.TrackException(response.Error, EventAreaTypes.Xamarin, "Navigator.HandlePropertiesResponseException", TrackedErrorTypes.UnexpectedApiResponse, AppGlobals.ToDictionary(true));
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    NavigateToRootDetailNativePage<HomeViewModel>();
                });
            }
        }

        public static void NavigateToNotifications()
        {
            NavigateToNative<NotificationsViewModel>();
        }

        public static async Task NavigateToOffer(BaseOfferModel offer, bool shouldEnsureOfferList = false)
        {
            // When asked, the offers list opens first, on the Selling tab for the user's own
            // property and the Buying tab otherwise. The offer screen then opens on top of it.
            if (shouldEnsureOfferList)
            {
                var tab = offer.IsOwnProperty ? OffersListTabsViewModel.TabsIndexes.Selling : OffersListTabsViewModel.TabsIndexes.Buying;
                var param = new Dictionary<string, object>() { { "SelectedTabIndex", tab } };
                await NavigationService.Navigate<OffersListTabsViewModel>(param);
            }
            // The channel is Rentals for to-let offers and Sales otherwise. It is sent with
            // whichever event is tracked below.
            var trackingData = new Dictionary<string, string>() { { "SalesChannel", offer.IsToLet ? SalesChannel.Rentals.ToString() : SalesChannel.Sales.ToString() } };
            // To-let offers go through IOffersNavigationService: a tenant gets the tenant
            // negotiation screen and anyone else the landlord one. In this branch the event is
            // tracked after navigation completes.
            if (offer.IsToLet)
            {
                var offersNavigationService = MvvmCross.Mvx.IoCProvider.Resolve<IOffersNavigationService>();
                if (offer.IsViewingAsTenant)
                {
                    await offersNavigationService.NavigateToTenantOfferNegotiation(offer.Id);
                    EventTrackingService.TrackEvent("ManageOffer_Notifications_WebView", trackingData);
                }
                else
                {
                    await offersNavigationService.NavigateToLandlordOfferNegotiation(offer.Id);
                    EventTrackingService.TrackEvent("OfferNegotiation_Notifications_WebView", trackingData);
                }
            }
            else
            {
                // Sales offers open in the native web view. EnforceIsWebviewParameter and the
                // entries below are passed by name as view-model parameters.
                var parameters = new Dictionary<string, object>()
                {
                    { "EnforceIsWebviewParameter", true}
                };
                // A buyer gets the manage-offer page with native link redirection on. Every other
                // viewer gets the offer-negotiation page with it off. In this branch the event is
                // tracked before navigating.
                if (offer.IsViewingAsBuyer)
                {
                    parameters.Add("EnableNativeLinkRedirection", true);
                    parameters.Add("WebViewFlowType", WebViewFlow.ManageOffer);
                    parameters.Add("Url", UrlProvider.WebsiteManageOffer(offer.Id, "sales"));
                    parameters.Add("PageTitle", "Your offer");
                    EventTrackingService.TrackEvent("ManageOffer_Notifications_WebView", trackingData);
                }
                else
                {
                    parameters.Add("EnableNativeLinkRedirection", false);
                    parameters.Add("WebViewFlowType", WebViewFlow.OfferNegotiation);
                    parameters.Add("Url", UrlProvider.WebsiteOfferNegotiation(offer.Id));
                    parameters.Add("PageTitle", "Review an offer");
                    EventTrackingService.TrackEvent("OfferNegotiation_Notifications_WebView", trackingData);
                }
                await NavigateToNativeAsync<NativeWebViewModel>(parameters);
            }
        }

        public static async Task NavigateToRescheduleViewing(Viewing selectedViewing)
        {
            // The viewing's id is passed as a generic appointment id, tagged with
            // AppointmentType.Viewing.
            await NavigateToNativeAsync<RescheduleAppointmentViewModel>(new Dictionary<string, object>
            {
             {"AppointmentId", selectedViewing.ViewingId},
             {"AppointmentType", AppointmentType.Viewing}
            });
        }

        public static async Task NavigateToMessageThreadWithViewer(Viewing selectedViewing)
        {
            // A null viewing shows a user-facing error and logs it instead of throwing.
            if (selectedViewing == null)
            {
                ErrorHandler.ShowError(
                    "Sorry, this action cannot be performed at the moment, please try again later.");
                Logger.Error("selectedViewing param must not be null.");
                return;
            }

            // The viewer becomes the other party in the chat, keyed by property.
            var args = new Dictionary<string, object>
            {
                ["PropertyId"] = selectedViewing.PropertyId,
                ["PropertyAddress"] = selectedViewing.PropertyAddress,
                ["OtherPartyId"] = selectedViewing.ViewerId,
                ["OtherPartyName"] = selectedViewing.ViewerName,
            };

            await NavigateToNativeAsync<ChatViewModel>(args);
        }

        public static async Task ViewPropertyAdvert(int propertyId)
        {
            await NavigateToNativeAsync<Core.PropertySearch.ViewModels.PropertyDetailsViewModel>(new Dictionary<string, object>
            {
               {"PropertyId", propertyId}
            });
        }

        public static void NavigateToNativeWithClearStack<TViewModel>(Dictionary<string, object> data = null)
            where TViewModel : NativeBaseViewModel
        {
            // Navigates through the service's clear-stack variant; the call is not awaited or
            // checked here.
            NavigationService.NavigateWithClearStack<TViewModel>(data);
        }

        public static void GoBackForXFPage()
        {
            NavigationService.GoBackForXFPage();
        }

        public static void CloseXFDialog()
        {
            NavigationService.CloseXFDialog();
        }

        /// <summary>
        /// Compares the view-model class name exactly with the entries of
        /// DemoModeHelper.SupportedViewModels. Find returns null when no string matches, which
        /// shows the error alert here, so callers only act on the returned bool.
        /// </summary>
        private static bool IsViewModelDemoSupported<TViewModel>() where TViewModel : ViewModel
        {
            string viewmodelString = typeof(TViewModel).Name;
            bool isUnsupportedViewmodel = DemoModeHelper.SupportedViewModels.Find(viewmodel => viewmodel == viewmodelString) != null;
            if (!isUnsupportedViewmodel)
            {
                IMessageDialog messageDialog = IoC.Container.Get<IMessageDialog>();
                messageDialog.ErrorAlert("This functionality is not supported in demo mode.");
            }


            return isUnsupportedViewmodel;
        }
    }
}
