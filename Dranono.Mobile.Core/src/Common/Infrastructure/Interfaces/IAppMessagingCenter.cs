/*
 * Declares a publish/subscribe hub for app-wide events, built on MvvmCross messenger types. The
 * generic pair takes a string identifier along with a typed MvxMessage. Each specific event pairs
 * a Subscribe method, which takes a subscriber object and a callback, with a Publish method, which
 * takes the sender and, for some events, a payload. Only the generic subscribe returns an
 * MvxSubscriptionToken, so in this interface subscriptions made through the specific methods can
 * be removed only through PurgeSubscriptionsForSubscriber.
 */
using System;
using MvvmCross.Plugin.Messenger;
using Dranono.Mobile.Core.Common.Infrastructure.AppMessages;
using Dranono.Mobile.Core.Common.Infrastructure.HomePages;
using Dranono.Mobile.Services.Common.AppMessages;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.SiteConfig;

namespace Dranono.Mobile.Core.Common.Infrastructure.Interfaces
{
    public interface IAppMessagingCenter
    {
        /// <summary>
        /// Two overloads: this one names the subscriber by a string, the other by the object that
        /// was passed when subscribing.
        /// </summary>
        void PurgeSubscriptionsForSubscriber(string subscriberName);
        void PurgeSubscriptionsForSubscriber(object subscriber);

        //basic
        MvxSubscriptionToken SubscribeToMessage<TMessage>(object subscriber, string formsMessageIdentifier, Action <TMessage> action) where TMessage : MvxMessage;
        /// <summary>
        /// Takes the same kind of identifier string as SubscribeToMessage, together with the
        /// message instance to deliver.
        /// </summary>
        void PublishMessage<TMessage>(string formsMessageIdentifier, TMessage message) where TMessage : MvxMessage;

        //specific
        void SubscribeToUserLoggedInMessage(object subscriber, Action<LoggedInMessage> action);
        /// <summary>
        /// The login event carries the user model; the logout publisher also takes a
        /// LoggedInUserModel.
        /// </summary>
        void PublishUserLoggedInMessage(object sender, LoggedInUserModel userModel);

        void SubscribeToUserLoggedOutMessage(object subscriber, Action<LoggedOutMesage> action);
        void PublishUserLoggedOutMessage(object sender, LoggedInUserModel userModel);

        void SubscribeToSiteConfigUpdatedMessage(object subscriber, Action<SiteConfigUpdatedMessage> action);
        /// <summary>
        /// Carries the ISiteConfig that was just updated, so subscribers can read the new settings
        /// from the message.
        /// </summary>
        void PublishSiteConfigUpdatedMessage(object sender, ISiteConfig config);
        
        void SubscribeToNotificationsUpdatedMessage(object subscriber, Action<NotificationsUpdatedMessage> action);
        /// <summary>
        /// The updated and refresh-required notification events are separate message types, and
        /// neither Publish method takes a payload.
        /// </summary>
        void PublishNotificationsUpdatedMessage(object sender);
        void SubscribeToNotificationsRefreshRequiredMessage(object subscriber, Action<NotificationsRefreshRequiredMessage> action);
        void PublishNotificationsRefreshRequiredMessage(object sender);

        void SubscribeToUpcomingValuationsUpdatedMessage(object subscriber, Action<UpcomingValuationsUpdatedMessage> action);
        void PublishUpcomingValuationsUpdatedMessage(object sender);

        void SubscribeToConnectivityChangedMessage(object subscriber, Action<ConnectivityChangedMessage> action);
        /// <summary>
        /// The only publisher here with a plain value payload: a flag that says whether the device
        /// is online.
        /// </summary>
        void PublishConnectivityChangedMessage(object sender, bool isOnline);

        /// <summary>
        /// The retrying-request start and end events have only subscribe methods here; nothing in
        /// this interface publishes them.
        /// </summary>
        void SubscribeToRetryingRequest(object subscriber, Action<RetryingRequestMessage> action);
        void SubscribeToRetryingRequestEnded(object subscriber, Action<RetryingRequestEndedMessage> action);

        void SubscribeToDiaryEventDeletedMessage(object subscriber, Action<DiaryEventDeletedMessage> action);
        void PublishDiaryEventDeletedMessage(object sender);

        void SubscribeToOfferUpdatedMessage(object subscriber, Action<OfferUpdatedMessage> action);
        void PublishOfferUpdatedMessage(object sender);
        void SubscribeToRefreshOffersMessage(object subscriber, Action<RefreshOffersMessage> action);
        void PublishRefreshOffersMessage(object sender);

        void SubscribeToConversationsNewMessage(object sender, Action<ConversationsNewMessage> action);
        void PublishConversationsNewMessage(object sender);

        void SubscribeToConversationsRefreshMessage(object sender, Action<ConversationsNewMessage> action);
        void PublishConversationsRefreshMessage(object sender);

        void SubscribeToDemoModeRefreshMessage(object subscriber, Action<DemoModeRefreshMessage> action);
        void PublishDemoModeRefreshMessage(object sender);

        void SubscribeToRefreshFeedbackMessage(object subscriber, Action<RefreshFeedbackMessage> action);
        void PublishRefreshFeedbackMessage(object sender);

        void SubscribeToRefreshViewingsMessage(object subscriber, Action<RefreshViewingsMessage> action);
        void PublishRefreshViewingsMessage(object sender);

        void SubscribeToViewingAcceptedMessage(object subscriber, Action<ViewingAcceptedMessage> action);
        void PublishViewingAcceptedMessage(object sender);

        void SubscribeToViewingCancelledMessage(object subscriber, Action<ViewingCancelledMessage> action);
        void PublishViewingCancelledMessage(object sender);

        void SubscribeToViewingRescheduledMessage(object subscriber, Action<ViewingRescheduledMessage> action);
        void PublishViewingRescheduledMessage(object sender);

        void SubscribeToViewingAttendanceUpdatedMessage(object subscriber, Action<ViewingAttendanceUpdatedMessage> action);
        void PublishViewingAttendanceUpdatedMessage(object sender);

        void SubscribeToRefreshHomePageMessage(object subscriber, Action<RefreshHomePageMessage> action);
        /// <summary>
        /// The general home page refresh carries the UserHomePage to show, while the buyers home
        /// page refresh below takes no payload.
        /// </summary>
        void PublishRefreshHomePageMessage(object sender, UserHomePage userHomePage);

        void SubscribeToRefreshBuyersHomePageMessage(object subscriber, Action<RefreshBuyersHomePageMessage> action);
        void PublishRefreshBuyersHomePageMessage(object sender);

        void SubscribeToRefreshMyPropertyMessage(object subscriber, Action<RefreshMyPropertyMessage> action);
        void PublishRefreshMyPropertyMessage(object sender);
        void SubscribeToPropertyWithdrawnMessage(object subscriber, Action<PropertyWithdawnMessage> action);
        void PublishPropertyWithdrawnMessage(object sender);
        void SubscribeToRefreshSavedPropertiesMessage(object subscriber, Action<RefreshSavedPropertiesMessage> action);
        void PublishRefreshSavedPropertiesMessage(object sender);
        /// <summary>
        /// Availability refresh has no payload either; subscribers reload their own data when it
        /// arrives.
        /// </summary>
        void SubscribeToRefreshAvailabilityMessage(object subscriber, Action<RefreshAvailabilityMessage> action);
        void PublishRefreshAvailabilityMessage(object sender);
    }
}
