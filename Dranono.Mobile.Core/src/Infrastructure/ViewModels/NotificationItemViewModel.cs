/*
 * Holds one notification row for display. The data constructor maps a stored notification into a
 * title, a message, read state and a send time. Notifications with a title get a message built for
 * their type, often from JSON data. Those without one are treated as V1: their message becomes the
 * title and Message is left unset. The owning list assigns ShowActions, which ShowActionsCommand
 * invokes with this item.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Newtonsoft.Json;
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications.Extensions.Templates;
using ELDALIA.Mobile.PushNotifications.Contract.Data;
using ELDALIA.Mobile.PushNotifications.Contract.Data.Enums;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Common.Services.Storage.Notifications.Data;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Notifications.Enums;

namespace Dranono.Mobile.Core.Infrastructure.ViewModels
{
    public class NotificationItemViewModel : ObservableObject
    {
        private readonly IDateFormatter _dateFormatter;

        private bool _isNotRead = default!;
        private bool _isV1Notification = default!;

        public string NotificationId { get; set; } = default!;

        public string FormattedPropertyAddress { get; set; } = default!;

        public string PropertyImageUrl { get; set; } = default!;

        public string Title { get; set; } = default!;

        public string Message { get; set; } = default!;

        public DateTime DateSent { get; set; }

        public NotificationType TypeOfNotification { get; set; }

        public bool HasMultipleProperties { get; set; } = default!;

        /// <summary>
        /// Must be assigned before ShowActionsCommand runs; NotificationsViewModel sets it on each
        /// item it loads.
        /// </summary>
        public Func<NotificationItemViewModel, Task> ShowActions { get; set; } = null!;

        /// <summary>
        /// Builds a new command on every read, always bound to ExecuteCallback.
        /// </summary>
        public IMvxAsyncCommand ShowActionsCommand => new MvxAsyncCommand(ExecuteCallback);

        private bool _isVisible = true;

        public NotificationItemViewModel()
        {
            _dateFormatter = IoC.Container.Get<IDateFormatter>();
        }

        public NotificationItemViewModel(NotificationDataModel notificationData)
        {
            _dateFormatter = IoC.Container.Get<IDateFormatter>();
            NotificationId = notificationData.NotificationId;
            DateSent = notificationData.DateCreated;
            IsNotRead = !notificationData.IsRead;
            // Must be set before GetHtmlMessageText, which reads FormattedPropertyAddress to build
            // the Offer, Valuation and Viewing messages.
            FormattedPropertyAddress = notificationData.PropertyAddress;
            if (!string.IsNullOrEmpty(notificationData.Title))
            {
                Title = notificationData.Title;
                Message = GetHtmlMessageText(notificationData);
            }
            else
            {
                Title = notificationData.Message;
                // No title means a V1 notification: the raw message is shown as the title, and
                // Message keeps its default.
                IsV1Notification = true;
            }

            TypeOfNotification = notificationData.TypeOfNotification;
        }

        /// <summary>
        /// Picks the text by notification type. Message, Mortgage and unknown types use the raw
        /// message. Offer and Valuation deserialize MessageJSONData and leave the text empty if
        /// that gives null. Viewing is delegated to SetViewingText. The multiple-properties flag is
        /// read from the logged-in user, not from this item's HasMultipleProperties.
        /// </summary>
        private string GetHtmlMessageText(NotificationDataModel notificationData)
        {
            if (notificationData == null)
            {
                return string.Empty;
            }

            var messageText = string.Empty;
            var hasMultipleProperties = AuthenticationHelper.LoggedInUser.HasMultipleProperties;

            switch (notificationData.TypeOfNotification)
            {
                case NotificationType.Message:
                    messageText = notificationData.Message;
                    break;
                case NotificationType.Mortgage:
                    messageText = notificationData.Message;
                    break;
                case NotificationType.Offer:
                    var offerData =
                        JsonConvert.DeserializeObject<OfferNotificationData>(notificationData.MessageJSONData);
                    if (offerData != null)
                    {
                        messageText = offerData.GetMessage(hasMultipleProperties, FormattedPropertyAddress, notificationData.Message);
                    }

                    break;
                case NotificationType.Valuation:
                    var valuationData =
                        JsonConvert.DeserializeObject<ValuationNotificationData>(notificationData.MessageJSONData);
                    if (valuationData != null)
                    {
                        messageText = valuationData.GetMessage(FormattedPropertyAddress, notificationData.Message);
                    }

                    break;
                case NotificationType.Viewing:
                    var viewingData =
                        JsonConvert.DeserializeObject<ViewingNotificationData>(notificationData.MessageJSONData);
                    messageText = SetViewingText(viewingData, hasMultipleProperties, FormattedPropertyAddress);
                    break;
                default:
                    messageText = notificationData.Message;
                    break;
            }

            return messageText;
        }

        /// <summary>
        /// The follow-up evaluation subtype always gets a fixed prompt with the address and, in
        /// bold, the weekday and grid-format date of the viewing. Other subtypes use the
        /// multiple-property template, which takes the address, or the single-property template,
        /// which does not.
        /// </summary>
        private string SetViewingText(ViewingNotificationData viewingData, bool hasMultipleProperties, string propertyAddress)
        {
            if (viewingData == null)
            {
                return string.Empty;
            }

            string text;

            if (viewingData.Subtype == ViewingSubtype.FollowUpEvaluateBuyerForSeller)
            {
                text = $"Let the seller know how your viewing went for {propertyAddress} on <b>{viewingData.ViewingDate.DayOfWeek} {_dateFormatter.ToString(viewingData.ViewingDate, DateTimeFormat.GridDateFormat) }</b>";
            }
            else if (hasMultipleProperties)
            {
                text = ViewingNotificationTemplateExtension.GetMultiplePropertySellerMessage(viewingData.Subtype, viewingData, _dateFormatter, propertyAddress);
            }
            else
            {
                text = ViewingNotificationTemplateExtension.GetSellerMessage(viewingData.Subtype, viewingData, _dateFormatter);
            }

            return text;
        }

        private Task ExecuteCallback()
        {
            return ShowActions(this);
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public bool IsNotRead
        {
            get => _isNotRead;
            set => SetProperty(ref _isNotRead, value);
        }

        public bool IsV1Notification
        {
            get => _isV1Notification;
            set => SetProperty(ref _isV1Notification, value);
        }

        /// <summary>
        /// Worked out from DateSent on every read, with no change notification, so it only updates
        /// when bindings re-read it.
        /// </summary>
        public string FormattedTimeAgo => _dateFormatter.ToString(DateSent, DateTimeFormat.DifferenceBetweenTwoToNowUnless5Mins);
    }
}
