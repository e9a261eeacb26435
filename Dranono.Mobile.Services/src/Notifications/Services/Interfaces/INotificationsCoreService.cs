/*
 * Declares the Refit calls for the signed-in user's own notifications, all under /users/self. One
 * call reads a page of notifications, and the others delete one notification or change read state
 * for one or several. Every call takes an options string first and returns an ApiResponse, so HTTP
 * failures can be inspected rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ELDALIA.Mobile.PushNotifications.Contract.Data.Enums;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.Notifications.Models.Domain.Response;
using Refit;
using QueryAttribute = Refit.QueryAttribute;
using ConfigureRequestAttribute = Dranono.Mobile.Services.Common.Http.ConfigureRequestAttribute;

namespace Dranono.Mobile.Services.Notifications.Services.Interfaces
{
    [ConfigureRequest(typeof(NotificationsCoreRequestOptionsBuilder))]
    public interface INotificationsCoreService
    {
        /// <summary>
        /// With every default left in place, a call asks for page 1 with up to 500 items in data
        /// version V1 and excludes deleted ones. fromUtc and includeDeleted narrow or widen that
        /// set, and pageIndex starts at 1.
        /// </summary>
        [Get("/users/self/notifications")]
        [return:JsonOptions]
        Task<ApiResponse<NotificationsCoreResponseModel>> GetNotifications(
            string options,
            [Query] DateTime? fromUtc = null,
            [Query] bool includeDeleted = false,
            [Query] NotificationDataVersion supportedDataVersion = NotificationDataVersion.NotificationDataVersionV1,
            [Query] int pageIndex = 1,
            [Query] int pageSize = 500);

        [Delete("/users/self/notifications/{notificationId}")]
        Task<ApiResponse<string>> DeleteNotification(string options, string notificationId);

        [Put("/users/self/notifications/{notificationId}/_markasread")]
        Task<ApiResponse<string>> MarkNotificationAsRead(string options, string notificationId);

        [Put("/users/self/notifications/{notificationId}/_markasunread")]
        Task<ApiResponse<string>> MarkNotificationAsUnRead(string options, string notificationId);

        /// <summary>
        /// This call has no id in its route, unlike the single-item read and unread calls above,
        /// and takes the list of notification ids as a parameter instead.
        /// </summary>
        [Put("/users/self/notifications/_markasread")]
        Task<ApiResponse<string>> MarkAllNotificationsAsRead(string options, IEnumerable<string> notificationIdList);
    }
}
