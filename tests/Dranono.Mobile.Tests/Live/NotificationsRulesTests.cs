using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications;
using Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces;
using Dranono.Mobile.Services.Common.Services.Storage.Notifications;
using Dranono.Mobile.Services.Notifications.Models.Domain.Response;
using Dranono.Mobile.Services.Notifications.Services.Interfaces;
using Dranono.Mobile.Tests.Support;
using ELDALIA.Mobile.PushNotifications.Contract.Data.Enums;
using MvvmCross;
using Refit;
using Xunit;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// NotificationsController: marking one unread, all read, and a mark the server refuses, as
    /// they change the cached list and the unread count. No screen of the app marks one unread,
    /// so this runs in-process, with the notifications service answering as the server does.
    /// </summary>
    [Collection(InProcess.Name)]
    public class NotificationsRulesTests
    {
        private sealed class Server : INotificationsCoreService
        {
            public HttpStatusCode Answer { get; set; } = HttpStatusCode.OK;

            public List<string> Marked { get; } = new List<string>();

            private static NotificationCoreModel Notification(int id, bool isRead) => new NotificationCoreModel
            {
                Id = id, IsRead = isRead, MessageType = "Offer", MessageTitle = $"Offer {id}", MessageData = "{\"Version\":2,\"OfferId\":8001}",
                CreatedDate = DateTime.UtcNow.AddMinutes(-id), UpdatedDate = DateTime.UtcNow.AddMinutes(-id)
            };

            /// <summary>
            /// Both on the first read; nothing has changed since on later ones.
            /// </summary>
            public Task<ApiResponse<NotificationsCoreResponseModel>> GetNotifications(string options, DateTime? fromUtc = null, bool includeDeleted = false,
                NotificationDataVersion supportedDataVersion = NotificationDataVersion.V2, int pageIndex = 0, int pageSize = 20)
                => Reply(new NotificationsCoreResponseModel
                {
                    Notifications = fromUtc == null ? new List<NotificationCoreModel> { Notification(1, true), Notification(2, false) } : new List<NotificationCoreModel>(),
                    PageCount = 1
                });

            public Task<ApiResponse<string>> DeleteNotification(string options, string notificationId) => Mark("delete " + notificationId);

            public Task<ApiResponse<string>> MarkNotificationAsRead(string options, string notificationId) => Mark("read " + notificationId);

            public Task<ApiResponse<string>> MarkNotificationAsUnRead(string options, string notificationId) => Mark("unread " + notificationId);

            public Task<ApiResponse<string>> MarkAllNotificationsAsRead(string options, IEnumerable<string> notificationIdList) => Mark("read " + string.Join(",", notificationIdList));

            private Task<ApiResponse<string>> Mark(string what)
            {
                Marked.Add(what);
                return Reply(string.Empty);
            }

            private async Task<ApiResponse<T>> Reply<T>(T content)
            {
                var request = new HttpRequestMessage(HttpMethod.Put, "https://pushnotifications-core.homesales.example/api/v1/notifications");
                var response = new HttpResponseMessage(Answer) { RequestMessage = request };
                var error = Answer == HttpStatusCode.OK ? null : await ApiException.Create(request, HttpMethod.Put, response, new RefitSettings());
                return new ApiResponse<T>(response, Answer == HttpStatusCode.OK ? content : default, new RefitSettings(), error);
            }
        }

        private readonly Server _server = new Server();
        private readonly NotificationsController _controller;

        public NotificationsRulesTests()
        {
            InProcess.Build();
            Mvx.IoCProvider.Resolve<INotificationCacheStorageService>().InitForUser(1001, null);
            _controller = (NotificationsController)Mvx.IoCProvider.Resolve<INotificationsController>();
            _controller.ResolveTestServices(_server, null);
        }

        private async Task<string> Unread() => string.Join(",", (await _controller.GetNotifications()).Where(n => n.IsNotRead).Select(n => n.NotificationId).OrderBy(id => id));

        [Fact]
        public async Task MarkingOneUnread_AndThenAllRead_ChangeTheListAndTheCount()
        {
            Assert.Equal("2", await Unread());
            Assert.Equal(1, _controller.GetUnreadNotificationsCount());

            Assert.True(await _controller.ToggleNotificationIsRead("1", false));
            Assert.Equal("1,2", await Unread());
            Assert.Equal(2, _controller.GetUnreadNotificationsCount());

            Assert.True(await _controller.MarkAllNotificationAsRead(new[] { "1", "2" }));
            Assert.Equal(string.Empty, await Unread());
            Assert.Equal(0, _controller.GetUnreadNotificationsCount());
            Assert.Equal(new[] { "unread 1", "read 1,2" }, _server.Marked);
        }

        [Fact]
        public async Task AMarkTheServerRefuses_LeavesTheNotificationAsItWas()
        {
            await _controller.GetNotifications();
            _server.Answer = HttpStatusCode.InternalServerError;

            Assert.False(await _controller.ToggleNotificationIsRead("2", true));
            Assert.False(await _controller.MarkAllNotificationAsRead(new[] { "2" }));
            Assert.Equal("2", await Unread());
            Assert.Equal(1, _controller.GetUnreadNotificationsCount());
        }
    }
}
