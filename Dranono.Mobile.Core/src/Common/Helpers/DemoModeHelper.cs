/*
 * Switches the app between live and demo mode and reports whether demo mode is on. ToggleDemoMode
 * ends the current session first, flips the global demo flag and rebinds services. When enabling,
 * it also reseeds the demo data sets, logs in the demo user and publishes a login message through
 * the app messenger; when disabling, it publishes a logout message instead. IsDemoCredentials
 * recognises the sign-in pair that triggers demo mode, and the two public lists name the view
 * models and URLs that demo mode supports. State shared between calls lives in
 * AppGlobals.EnableDemoMode and AuthenticationHelper.LoggedInUser.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Authentication.Services.Interfaces;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Dranono.Mobile.Services.Feedback.Services.Demo.DemoData;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Messaging.Services.Demo.DemoData;
using Dranono.Mobile.Services.Notifications.Services.Demo.DemoData;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Offers.Services.Demo.DemoData;
using Dranono.Mobile.Services.Property.Services.Demo.DemoData;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Services.BookVal.Services.Demo.DemoData;

namespace Dranono.Mobile.Core.Common.Helpers
{
    public static class DemoModeHelper
    {
        /// <summary>
        /// Both stored values are upper case because IsDemoCredentials upper-cases its inputs
        /// before comparing, so a lower-case value here could never match.
        /// </summary>
        private static readonly string Username = "DEMOMODE";
        private static readonly string Password = "DEMOMODE";
        
        /// <summary>
        /// Entries are plain type-name strings rather than types, so renaming a view model does not
        /// update this list.
        /// </summary>
        public static List<string> SupportedViewModels = new List<string>
        {
            "HomeViewModel",
            "LoginViewModel",
            "MainViewModel",
            "MenuViewModel",
            "PropertySearchViewModel",
            "PropertyDetailsViewModel",
            "FullscreenGalleryViewModel",
            "PropertyDescriptionsViewModel",
            "StreetViewContainerViewModel",
            "FloorPlanViewModel",
            "ChatViewModel",
            "ConversationThreadSummaryModel",
            "MessagesThreadListViewModel",
            "PropertyListViewModel",
            "MyPropertyViewModel",
            "AccountPrivacyViewModel",
            "ValuationReportViewModel",
            "ValuationWhatsNextViewModel",
            "PerformanceReportViewModel",
            "AdvertPerformanceViewModel",
            "ChangePriceViewModel",
            "OffersListTabsViewModel",
            "OffersMyPropertyViewModel",
            "OffersMadeViewModel",
            "FeedbackListViewModel",
            "FeedbackMyPropertyViewModel",
            "FeedbackGivenViewModel",
            "FeedbackDetailsViewModel",
            "LeaveFeedbackViewModel",
            "FeedbackConfirmedViewModel",
            "NotificationsViewModel",
            "AccountHomeViewModel",
            "EditPersonalDetailsViewModel",
            "AccountPrivacyViewModel",
            "AppointmentsListViewModel",
            "AppointmentsUpcomingViewModel",
            "AppointmentsRequestsViewModel",
            "AppointmentsHistoryViewModel",
            "AppointmentDetailsViewModel",
            "ContactUsViewModel",
            "AboutViewModel",
            "DevMainViewModel"
        };               
        
        /// <summary>
        /// URLs supported in demo mode, kept alongside the view-model names.
        /// </summary>
        public static List<string> SupportedViewModelUrls = new List<string>
        {
            "pba://propertysearch"
        };               

        /// <summary>
        /// Null inputs become empty strings before the comparison, so null never throws and never
        /// matches. Upper-casing makes the check case-insensitive, so mixed-case input of the demo
        /// word matches, and both fields must match.
        /// </summary>
        public static bool IsDemoCredentials(string userUsername, string userPassword)
        {
            return (userUsername?.ToUpper() ?? string.Empty) == Username &&
                   (userPassword?.ToUpper() ?? string.Empty) == Password;
        }

        /// <summary>
        /// Returns the demo flag but also shows an error alert whenever the flag is true, so
        /// callers use it as a guard before a feature that demo mode cannot run; calling it only to
        /// read the flag will still alert the user.
        /// </summary>
        public static bool IsDemoModeEnabled()
        {
            if (AppGlobals.EnableDemoMode)
            {
                IoC.Container.Get<IMessageDialog>().ErrorAlert("This functionality is not supported in demo mode.");
            }

            return AppGlobals.EnableDemoMode;
        }

        public static void ToggleDemoMode(object sender, bool isEnabled)
        {
            // Returns early when the requested state is already active, which avoids a second
            // logout and duplicate messages.
            if (isEnabled == AppGlobals.EnableDemoMode)
            {
                return;
            }

            // Logout runs while the previous flag and service bindings are still in place, before
            // either is changed below.
            HandleLogOut(isEnabled);
            
            AppGlobals.EnableDemoMode = isEnabled;
            
            DemoRebindings.RebindServices(isEnabled);

            var messenger = Mvx.IoCProvider.Resolve<IAppMessagingCenter>();

            if (isEnabled)
            {
                // Demo data is reset before login, so the user taken from Services.DemoData comes
                // from freshly initialised data.
                RefreshDemoModeData();
                
                AuthenticationHelper.UserLoggedIn(Services.DemoData.LoggedInUser);
                IoC.Container.Get<IEventTrackerService>().TrackEvent("LoginSuccess");
                messenger.PublishUserLoggedInMessage(sender, AuthenticationHelper.LoggedInUser);
            }
            else
            {
                // The user passed here has already been reset by HandleLogOut, because disabling
                // always takes its else branch.
                messenger.PublishUserLoggedOutMessage(sender, AuthenticationHelper.LoggedInUser);
            }

            // Sent in both directions so that listeners reload after either switch.
            messenger.PublishDemoModeRefreshMessage(sender);
        }

        private static void HandleLogOut(bool isEnabled)
        {
            // The user service logs out only when a user is logged in and demo mode is being
            // turned on; every other case resets local authentication state and invalidates the
            // user in the background.
            if (AuthenticationHelper.LoggedInUser.IsLoggedIn & isEnabled)
            {
                IoC.Container.Get<IUserService>().Logout();
            }
            else
            {
                AuthenticationHelper.Reset();

                // The toggle carries on without waiting for invalidation to finish.
                Task.Run(async () =>
                                    {
                                        await InvalidateUser();
                                    }
                                );
            }
        }

        private static async Task InvalidateUser()
        {
            await IoC.Container.Get<ILoginServiceController>().InvalidateUser();
        }

        /// <summary>
        /// Re-initialises each demo data set below; the seller negotiation data is seeded with
        /// OfferStatus.MyPropertyOpen and 1. Being public, it can reset the demo data without a
        /// toggle.
        /// </summary>
        public static void RefreshDemoModeData()
        {
            ConversationDemoData.Init();
            SellerNegotiationDemoData.Init(OfferStatus.MyPropertyOpen, 1);
            ReportDemoData.Init();
            PropertyDemoData.Init();
            PropertyDetailDemoData.Init();
            OfferDemoData.Init();
            NotificationDemoData.Init();
            FeedbackDemoData.Init();
            Services.DemoData.Init();
            ValuationDemoData.Init();
        }
    }
}
