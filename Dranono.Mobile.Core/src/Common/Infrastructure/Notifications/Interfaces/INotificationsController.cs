/*
 * Declares the notifications contract: Init, retrieval as NotificationItemViewModel items,
 * read-state changes, deletion, unread counts, and lookups by property id plus a related id.
 * Members that change data return Task or Task<bool>, while the unread counts and the FindFirst
 * lookups are synchronous.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Services.Common.Services.Storage.Notifications.Data;
using Dranono.Mobile.Services.Notifications.Enums;

namespace Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces
{
    public interface INotificationsController
    {
        void Init();
        Task<ICollection<NotificationItemViewModel>> GetNotifications();
        Task<bool> ToggleNotificationIsRead(string notificationId, bool isRead);
        Task<bool> MarkAllNotificationAsRead(IEnumerable<string> notificationIdList);
        Task DeleteNotification(string notificationId);
        int GetUnreadCount(NotificationType notificationType);
        int GetUnreadNotificationsCount();
        Task<bool> ViewItem(string notificationId);
        /// <summary>
        /// Both FindUnread...AndMarkAsRead calls return a Task with no result, whereas the
        /// FindFirst lookups below return a NotificationDataModel directly.
        /// </summary>
        Task FindUnreadMessageNotificationsAndMarkAsRead(int propertyId, int senderId);
        Task FindUnreadViewingNotificationsAndMarkAsRead(int propertyId, int bookingId);
        NotificationDataModel FindFirstUnreadFeedbackNotification(int propertyId, int feedbackId);
        NotificationDataModel FindFirstUnreadOfferNotification(int propertyId, int offerId);
        
        /// <summary>
        /// A settable Action that takes no arguments.
        /// </summary>
        Action NavigateToMessagesTabAction { get; set; }
    }
}
