using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Plugin.Messenger;
using Dranono.Mobile.Core.Common.Infrastructure.AppMessages;
using Dranono.Mobile.Core.Common.Infrastructure.HomePages;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Services.Common.AppMessages;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.SiteConfig;

namespace Dranono.Mobile.Core.Common.Infrastructure
{
    /// <summary>
    /// The app's messages over the MvvmCross messenger. Each subscription's token is kept for its
    /// subscriber until the subscriber's subscriptions are purged.
    /// </summary>
    public class AppMessagingCenter : IAppMessagingCenter
    {
        private readonly IMvxMessenger _messenger;
        private readonly Dictionary<object, List<MvxSubscriptionToken>> _tokens = new Dictionary<object, List<MvxSubscriptionToken>>(ReferenceEqualityComparer.Instance);

        public AppMessagingCenter(IMvxMessenger messenger)
        {
            _messenger = messenger;
        }

        private MvxSubscriptionToken Keep(object subscriber, MvxSubscriptionToken token)
        {
            lock (_tokens)
            {
                if (!_tokens.TryGetValue(subscriber, out var tokens))
                    _tokens[subscriber] = tokens = new List<MvxSubscriptionToken>();
                tokens.Add(token);
            }

            return token;
        }

        private void Purge(Func<object, bool> which)
        {
            List<MvxSubscriptionToken> purged;
            lock (_tokens)
            {
                var subscribers = _tokens.Keys.Where(which).ToList();
                purged = subscribers.SelectMany(s => _tokens[s]).ToList();
                subscribers.ForEach(s => _tokens.Remove(s));
            }

            purged.ForEach(token => token.Dispose());
        }

        /// <summary>
        /// Purges every subscriber whose type has this name.
        /// </summary>
        public void PurgeSubscriptionsForSubscriber(string subscriberName) => Purge(s => s.GetType().Name == subscriberName);

        public void PurgeSubscriptionsForSubscriber(object subscriber) => Purge(s => ReferenceEquals(s, subscriber));

        /// <summary>
        /// A generic message travels in an envelope with its identifier, and a subscription only
        /// hears the messages sent with its own identifier.
        /// </summary>
        private class IdentifiedMessage<TMessage> : MvxMessage where TMessage : MvxMessage
        {
            public IdentifiedMessage(object sender, string identifier, TMessage message) : base(sender)
            {
                Identifier = identifier;
                Message = message;
            }

            public string Identifier { get; }
            public TMessage Message { get; }
        }

        public MvxSubscriptionToken SubscribeToMessage<TMessage>(object subscriber, string formsMessageIdentifier, Action<TMessage> action) where TMessage : MvxMessage
            => Keep(subscriber, _messenger.Subscribe<IdentifiedMessage<TMessage>>(m =>
            {
                if (m.Identifier == formsMessageIdentifier)
                    action(m.Message);
            }, MvxReference.Strong));

        public void PublishMessage<TMessage>(string formsMessageIdentifier, TMessage message) where TMessage : MvxMessage
            => _messenger.Publish(new IdentifiedMessage<TMessage>(message.Sender, formsMessageIdentifier, message));

        public void SubscribeToUserLoggedInMessage(object subscriber, Action<LoggedInMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToUserLoggedOutMessage(object subscriber, Action<LoggedOutMesage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToSiteConfigUpdatedMessage(object subscriber, Action<SiteConfigUpdatedMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToNotificationsUpdatedMessage(object subscriber, Action<NotificationsUpdatedMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToNotificationsRefreshRequiredMessage(object subscriber, Action<NotificationsRefreshRequiredMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToUpcomingValuationsUpdatedMessage(object subscriber, Action<UpcomingValuationsUpdatedMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToConnectivityChangedMessage(object subscriber, Action<ConnectivityChangedMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToRetryingRequest(object subscriber, Action<RetryingRequestMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToRetryingRequestEnded(object subscriber, Action<RetryingRequestEndedMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToDiaryEventDeletedMessage(object subscriber, Action<DiaryEventDeletedMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToOfferUpdatedMessage(object subscriber, Action<OfferUpdatedMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToRefreshOffersMessage(object subscriber, Action<RefreshOffersMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToConversationsNewMessage(object sender, Action<ConversationsNewMessage> action) => Keep(sender, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToConversationsRefreshMessage(object sender, Action<ConversationsNewMessage> action) => Keep(sender, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToDemoModeRefreshMessage(object subscriber, Action<DemoModeRefreshMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToRefreshFeedbackMessage(object subscriber, Action<RefreshFeedbackMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToRefreshViewingsMessage(object subscriber, Action<RefreshViewingsMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToViewingAcceptedMessage(object subscriber, Action<ViewingAcceptedMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToViewingCancelledMessage(object subscriber, Action<ViewingCancelledMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToViewingRescheduledMessage(object subscriber, Action<ViewingRescheduledMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToViewingAttendanceUpdatedMessage(object subscriber, Action<ViewingAttendanceUpdatedMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToRefreshHomePageMessage(object subscriber, Action<RefreshHomePageMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToRefreshBuyersHomePageMessage(object subscriber, Action<RefreshBuyersHomePageMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToRefreshMyPropertyMessage(object subscriber, Action<RefreshMyPropertyMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToPropertyWithdrawnMessage(object subscriber, Action<PropertyWithdawnMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToRefreshSavedPropertiesMessage(object subscriber, Action<RefreshSavedPropertiesMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        public void SubscribeToRefreshAvailabilityMessage(object subscriber, Action<RefreshAvailabilityMessage> action) => Keep(subscriber, _messenger.Subscribe(action, MvxReference.Strong));

        /// <summary>
        /// Log-in and log-out also go to the Forms messaging centre, where the services'
        /// UserSessionController listens for them.
        /// </summary>
        public void PublishUserLoggedInMessage(object sender, LoggedInUserModel userModel)
        {
            _messenger.Publish(new LoggedInMessage(sender, userModel));
            Xamarin.Forms.MessagingCenter.Send(userModel, "UserLoggedIn");
        }

        public void PublishUserLoggedOutMessage(object sender, LoggedInUserModel userModel)
        {
            _messenger.Publish(new LoggedOutMesage(sender, userModel));
            Xamarin.Forms.MessagingCenter.Send(userModel, "UserLoggedOut");
        }

        public void PublishSiteConfigUpdatedMessage(object sender, ISiteConfig config) => _messenger.Publish(new SiteConfigUpdatedMessage(sender, config));

        public void PublishNotificationsUpdatedMessage(object sender) => _messenger.Publish(new NotificationsUpdatedMessage(sender));

        public void PublishNotificationsRefreshRequiredMessage(object sender) => _messenger.Publish(new NotificationsRefreshRequiredMessage(sender));

        public void PublishUpcomingValuationsUpdatedMessage(object sender) => _messenger.Publish(new UpcomingValuationsUpdatedMessage(sender));

        public void PublishConnectivityChangedMessage(object sender, bool isOnline) => _messenger.Publish(new ConnectivityChangedMessage(sender, isOnline));

        public void PublishDiaryEventDeletedMessage(object sender) => _messenger.Publish(new DiaryEventDeletedMessage(sender));

        public void PublishOfferUpdatedMessage(object sender) => _messenger.Publish(new OfferUpdatedMessage(sender));

        public void PublishRefreshOffersMessage(object sender) => _messenger.Publish(new RefreshOffersMessage(sender));

        public void PublishConversationsNewMessage(object sender) => _messenger.Publish(new ConversationsNewMessage(sender));

        public void PublishConversationsRefreshMessage(object sender) => _messenger.Publish(new ConversationsNewMessage(sender));

        public void PublishDemoModeRefreshMessage(object sender) => _messenger.Publish(new DemoModeRefreshMessage(sender));

        public void PublishRefreshFeedbackMessage(object sender) => _messenger.Publish(new RefreshFeedbackMessage(sender));

        public void PublishRefreshViewingsMessage(object sender) => _messenger.Publish(new RefreshViewingsMessage(sender));

        public void PublishViewingAcceptedMessage(object sender) => _messenger.Publish(new ViewingAcceptedMessage(sender));

        public void PublishViewingCancelledMessage(object sender) => _messenger.Publish(new ViewingCancelledMessage(sender));

        public void PublishViewingRescheduledMessage(object sender) => _messenger.Publish(new ViewingRescheduledMessage(sender));

        public void PublishViewingAttendanceUpdatedMessage(object sender) => _messenger.Publish(new ViewingAttendanceUpdatedMessage(sender));

        public void PublishRefreshHomePageMessage(object sender, UserHomePage userHomePage) => _messenger.Publish(new RefreshHomePageMessage(sender, userHomePage));

        public void PublishRefreshBuyersHomePageMessage(object sender) => _messenger.Publish(new RefreshBuyersHomePageMessage(sender));

        public void PublishRefreshMyPropertyMessage(object sender) => _messenger.Publish(new RefreshMyPropertyMessage(sender));

        public void PublishPropertyWithdrawnMessage(object sender) => _messenger.Publish(new PropertyWithdawnMessage(sender));

        public void PublishRefreshSavedPropertiesMessage(object sender) => _messenger.Publish(new RefreshSavedPropertiesMessage(sender));

        public void PublishRefreshAvailabilityMessage(object sender) => _messenger.Publish(new RefreshAvailabilityMessage(sender));
    }
}
