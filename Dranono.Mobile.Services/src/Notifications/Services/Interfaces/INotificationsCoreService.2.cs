/*
 * Refit client for server notifications. It fetches them page by page from a start time, deletes
 * one, marks one read or unread, and marks a list read; every call sends the options header.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ELDALIA.Mobile.PushNotifications.Contract.Data.Enums;
using Dranono.Mobile.Services.Notifications.Models.Domain.Response;
using Refit;

namespace Dranono.Mobile.Services.Notifications.Services.Interfaces
{
    public interface INotificationsCoreService
    {
        /// <summary>
        /// from is written with the u pattern, yyyy-MM-dd HH:mm:ssZ, which adds Z without
        /// converting, so the value must already be UTC. withDeleted defaults to false and
        /// dataVersion to V2. Paging starts at index 0 with 20 items per page.
        /// </summary>
        [Get("/api/v1/notifications")]
        Task<ApiResponse<NotificationsCoreResponseModel>> GetNotifications([Header("PbRequestOptionsHeader")] string options, [AliasAs("from"), Query(Format = "u")] DateTime? fromUtc = null,
            [AliasAs("withDeleted")] bool includeDeleted = false,
            [AliasAs("dataVersion")] NotificationDataVersion supportedDataVersion = NotificationDataVersion.V2,
            int pageIndex = 0,
            int pageSize = 20);

        /// <summary>
        /// Here the notification id goes in the query, while the read calls put it in the path.
        /// </summary>
        [Delete("/api/v1/notifications?id={notificationId}")]
        Task<ApiResponse<string>> DeleteNotification([Header("PbRequestOptionsHeader")] string options, string notificationId);

        [Put("/api/v1/notifications/{notificationId}/read")]
        Task<ApiResponse<string>> MarkNotificationAsRead([Header("PbRequestOptionsHeader")] string options, string notificationId);

        [Put("/api/v1/notifications/{notificationId}/unread")]
        Task<ApiResponse<string>> MarkNotificationAsUnRead([Header("PbRequestOptionsHeader")] string options, string notificationId);

        /// <summary>
        /// The ids to mark are sent as the request body.
        /// </summary>
        [Put("/api/v1/notifications/read")]
        Task<ApiResponse<string>> MarkAllNotificationsAsRead([Header("PbRequestOptionsHeader")] string options, [Body] IEnumerable<string> notificationIdList);
    }
}
