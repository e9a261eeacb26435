/*
 * Implements the notifications service interface with no network traffic. Each method wraps a
 * Refit ApiResponse, built around a locally made HttpResponseMessage, in an already-completed
 * task. Reads return the shared demo data, while the mark and delete methods return 204 No Content
 * with an empty string body. None of the methods use their arguments or change the demo data.
 */
using Dranono.Mobile.Services.Notifications.Models.Domain.Response;
using Dranono.Mobile.Services.Notifications.Services.Demo.DemoData;
using Dranono.Mobile.Services.Notifications.Services.Interfaces;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using ELDALIA.Mobile.PushNotifications.Contract.Data.Enums;
using Refit;

namespace Dranono.Mobile.Services.Notifications.Services.Demo
{
    public class NotificationsCoreDemoService : INotificationsCoreService
    {
        public async Task<ApiResponse<string>> MarkAllNotificationsAsRead(string options, IEnumerable<string> notificationIdList)
        {
            // The empty HttpRequestMessage gives callers that inspect RequestMessage a non-null
            // object.
            return await Task.FromResult(new ApiResponse<string>(new HttpResponseMessage(HttpStatusCode.NoContent) { RequestMessage = new HttpRequestMessage() }, string.Empty, null));
        }

        public async Task<ApiResponse<NotificationsCoreResponseModel>> GetNotifications(string options, 
            System.DateTime? fromUtc = null, 
            bool includeDeleted = false, 
            NotificationDataVersion supportedDataVersion = NotificationDataVersion.V3,
            int pageIndex = 0, 
            int pageSize = 20)
        {
            // Paging, date and version arguments are ignored, so every call reports page 1 of 1.
            // It returns the same object each time, so changes a caller makes to it persist until
            // NotificationDemoData.Init runs.
            return await Task.FromResult(new ApiResponse<NotificationsCoreResponseModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, NotificationDemoData.Notifications, null));
        }

        public async Task<ApiResponse<string>> DeleteNotification(string options, string notificationId)
        {
            // Nothing is removed, so a later GetNotifications still lists the deleted id.
            return await Task.FromResult(new ApiResponse<string>(new HttpResponseMessage(HttpStatusCode.NoContent) { RequestMessage = new HttpRequestMessage() }, string.Empty, null));
        }

        public async Task<ApiResponse<string>> MarkNotificationAsRead(string options, string notificationId)
        {
            return await Task.FromResult(new ApiResponse<string>(new HttpResponseMessage(HttpStatusCode.NoContent) { RequestMessage = new HttpRequestMessage() }, string.Empty, null));
        }

        /// <summary>
        /// Reports success, but the demo items keep IsRead true.
        /// </summary>
        public async Task<ApiResponse<string>> MarkNotificationAsUnRead(string options, string notificationId)
        {
            return await Task.FromResult(new ApiResponse<string>(new HttpResponseMessage(HttpStatusCode.NoContent) { RequestMessage = new HttpRequestMessage() }, string.Empty, null));
        }
    }
}
