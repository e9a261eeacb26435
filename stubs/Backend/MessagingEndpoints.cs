// Stands in for the company's servers: the message threads (GraphQL) and the notifications of each user.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Dranono.Backend
{
    /// <summary>
    /// "threads" of the data file: each names its property, its participants by e-mail and its
    /// messages (sender, body, minutes ago, read). "notifications" are keyed by user e-mail. The
    /// answers have the JSON names of the app's ThreadList, Messages, SendMessage and
    /// UpdateMessage responses and of NotificationsCoreResponseModel.
    /// </summary>
    public static class MessagingEndpoints
    {
        private const int MessagePageSize = 20;

        public static void Map(WebApplication app, BackendStore store)
        {
            // MessagesThreadListViewModel and ChatViewModel (IMessagingService.GetThreads): all
            // threads in one page, each with its messages newest first.
            store.GraphQL["ThreadList"] = (user, variables) =>
            {
                var propertyId = (int?)variables?["threadsInput"]?["propertyId"];
                var edges = Threads(store, user)
                    .Where(t => propertyId == null || (int?)t["propertyId"] == propertyId)
                    .Select(t => (JsonNode)new JsonObject
                    {
                        ["cursor"] = t["id"]?.DeepClone(),
                        ["node"] = new JsonObject
                        {
                            ["id"] = t["id"]?.DeepClone(),
                            ["property"] = ThreadProperty(store, t, true),
                            ["participants"] = Participants(store, t),
                            ["messages"] = new JsonObject { ["nodes"] = new JsonArray(Messages(t).Select(m => (JsonNode)MessageNode(store, t, m, false)).ToArray()) }
                        }
                    });
                return new JsonObject
                {
                    ["user"] = new JsonObject
                    {
                        ["userId"] = user["details"]["id"].DeepClone(),
                        ["threads"] = new JsonObject
                        {
                            ["threadEdges"] = new JsonArray(edges.ToArray()),
                            ["pageInfo"] = new JsonObject { ["hasPreviousPage"] = false, ["hasNextPage"] = false }
                        }
                    }
                };
            };

            // ChatViewModel (IMessagingService.GetMessages): a thread's messages newest first, a
            // page at a time; the cursor is the id of the oldest message already shown.
            store.GraphQL["Messages"] = (user, variables) =>
            {
                var thread = Threads(store, user).FirstOrDefault(t => (string)t["id"] == (string)variables?["threadInput"]?["id"]);
                if (thread == null)
                    return new JsonObject { ["user"] = new JsonObject { ["thread"] = null } };

                var cursor = (string)variables?["messageInput"]?["cursor"];
                var older = Messages(thread).SkipWhile(m => !string.IsNullOrEmpty(cursor) && m["id"]?.ToString() != cursor)
                    .Skip(string.IsNullOrEmpty(cursor) ? 0 : 1).ToList();
                var page = older.Take(MessagePageSize);
                return new JsonObject
                {
                    ["user"] = new JsonObject
                    {
                        ["thread"] = new JsonObject
                        {
                            ["id"] = thread["id"]?.DeepClone(),
                            ["property"] = ThreadProperty(store, thread, false),
                            ["messages"] = new JsonObject
                            {
                                ["edges"] = new JsonArray(page.Select(m => (JsonNode)new JsonObject
                                {
                                    ["cursor"] = m["id"]?.ToString(),
                                    ["node"] = MessageNode(store, thread, m, true)
                                }).ToArray()),
                                ["pageInfo"] = new JsonObject { ["hasNextPage"] = older.Count > MessagePageSize }
                            },
                            ["participants"] = Participants(store, thread)
                        }
                    }
                };
            };

            // ChatViewModel (IMessagingService.SendMessage): into the thread named, or else the
            // user's thread with the recipient about the property, or a new one.
            store.GraphQL["SendMessage"] = (user, variables) =>
            {
                var input = variables?["sendMessageInput"];
                var recipient = FindUserById(store, (int?)input?["recipientId"]);
                if (recipient == null || string.IsNullOrWhiteSpace((string)input?["body"]))
                    return null;

                lock (store)
                {
                    var propertyId = (int?)input["propertyId"];
                    var threads = Threads(store, user).ToList();
                    var thread = threads.FirstOrDefault(t => (string)t["id"] == (string)input["threadId"])
                        ?? threads.FirstOrDefault(t => (int?)t["propertyId"] == propertyId && Emails(t).Contains((string)recipient["email"], StringComparer.OrdinalIgnoreCase));
                    if (thread == null)
                    {
                        var all = store.Data["threads"] as JsonArray ?? (JsonArray)(store.Data["threads"] = new JsonArray());
                        thread = new JsonObject
                        {
                            ["id"] = $"T-{all.Count + 9001}",
                            ["propertyId"] = propertyId,
                            ["participants"] = new JsonArray((string)user["email"], (string)recipient["email"]),
                            ["messages"] = new JsonArray()
                        };
                        all.Add(thread);
                    }

                    var id = AllMessages(store).Select(m => (int?)m["id"] ?? 0).DefaultIfEmpty(9500).Max() + 1;
                    thread["messages"].AsArray().Add(new JsonObject
                    {
                        ["id"] = id,
                        ["from"] = (string)user["email"],
                        ["to"] = (string)recipient["email"],
                        ["body"] = (string)input["body"],
                        ["sent"] = Utc(DateTime.UtcNow),
                        ["read"] = false
                    });
                    return new JsonObject { ["sendMessage"] = new JsonObject { ["id"] = id, ["threadId"] = thread["id"]?.DeepClone() } };
                }
            };

            // ChatViewModel.MarkMessagesRead (IMessagingService.UpdateMessage).
            store.GraphQL["UpdateMessage"] = (user, variables) =>
            {
                var input = variables?["updateMessageInput"];
                lock (store)
                {
                    var message = Threads(store, user).SelectMany(Messages).FirstOrDefault(m => (int?)m["id"] == (int?)input?["id"]);
                    if (message == null)
                        return null;
                    message["read"] = (bool?)input["read"] ?? false;
                    return new JsonObject { ["updateMessage"] = new JsonObject { ["id"] = message["id"]?.DeepClone() } };
                }
            };

            // NotificationsController (INotificationsCoreService.GetNotifications): those changed
            // after "from", if given; deleted ones only when asked for.
            app.MapGet("/api/v1/notifications", (HttpRequest request, string from, bool? withDeleted, int? pageIndex, int? pageSize) =>
                store.Authenticated(request, user =>
                {
                    var since = DateTime.TryParse(from, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var date) ? date : (DateTime?)null;
                    var size = Math.Max(1, pageSize ?? 20);
                    var index = Math.Max(0, pageIndex ?? 0);
                    List<JsonObject> found;
                    lock (store)
                    {
                        found = Notifications(store, user)
                            .Where(n => withDeleted == true || (bool?)n["isDeleted"] != true)
                            .Where(n => since == null || Updated(n) > since)
                            .OrderBy(Updated).ToList();
                    }

                    return BackendStore.Json(new JsonObject
                    {
                        ["notifications"] = new JsonArray(found.Skip(index * size).Take(size).Select(n => (JsonNode)new JsonObject
                        {
                            ["id"] = n["id"]?.DeepClone(),
                            ["createdDate"] = n["createdDate"]?.DeepClone(),
                            ["updatedDate"] = n["updatedDate"]?.DeepClone(),
                            ["messageType"] = n["messageType"]?.DeepClone(),
                            ["isRead"] = (bool?)n["isRead"] ?? false,
                            ["messageTitle"] = n["title"]?.DeepClone(),
                            ["messageText"] = n["text"]?.DeepClone(),
                            ["messageData"] = n["data"]?.ToJsonString(),
                            ["isDeleted"] = (bool?)n["isDeleted"] ?? false
                        }).ToArray()),
                        ["pageCount"] = Math.Max(1, (found.Count + size - 1) / size),
                        ["pageIndex"] = index
                    });
                }));

            // NotificationsController.ToggleNotificationIsRead, MarkAllNotificationAsRead and
            // DeleteNotification: each change moves the notification's updated date on.
            app.MapPut("/api/v1/notifications/{id}/read", (HttpRequest request, string id) =>
                store.Authenticated(request, user => Change(store, user, new[] { id }, n => n["isRead"] = true)));
            app.MapPut("/api/v1/notifications/{id}/unread", (HttpRequest request, string id) =>
                store.Authenticated(request, user => Change(store, user, new[] { id }, n => n["isRead"] = false)));
            app.MapPut("/api/v1/notifications/read", (HttpRequest request, [FromBody] string[] ids) =>
                store.Authenticated(request, user => Change(store, user, ids ?? Array.Empty<string>(), n => n["isRead"] = true)));
            app.MapDelete("/api/v1/notifications", (HttpRequest request, string id) =>
                store.Authenticated(request, user => Change(store, user, new[] { id }, n => n["isDeleted"] = true)));
        }

        private static IResult Change(BackendStore store, JsonObject user, string[] ids, Action<JsonObject> change)
        {
            lock (store)
            {
                var found = Notifications(store, user).Where(n => ids.Contains(n["id"]?.ToString())).ToList();
                if (found.Count == 0)
                    return Results.NotFound();
                foreach (var notification in found)
                {
                    change(notification);
                    notification["updatedDate"] = Utc(DateTime.UtcNow);
                }

                return Results.Text(string.Empty);
            }
        }

        public static string Utc(DateTime time) => time.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);

        /// <summary>
        /// The user's notifications; each is dated "minutesAgo" before the first time it is read,
        /// and keeps that date, so the app's "changed since" reads see only real changes.
        /// </summary>
        private static IEnumerable<JsonObject> Notifications(BackendStore store, JsonObject user)
        {
            var mine = (store.Data["notifications"] as JsonObject)?[(string)user["email"]] as JsonArray ?? new JsonArray();
            foreach (var notification in mine.Select(n => n.AsObject()))
            {
                if (notification["createdDate"] == null)
                {
                    var created = Utc(DateTime.UtcNow.AddMinutes(-((int?)notification["minutesAgo"] ?? 0)));
                    notification["createdDate"] = created;
                    notification["updatedDate"] = created;
                }

                yield return notification;
            }
        }

        private static DateTime Updated(JsonObject notification)
            => DateTime.Parse((string)notification["updatedDate"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);

        private static IEnumerable<string> Emails(JsonObject thread)
            => (thread["participants"] as JsonArray ?? new JsonArray()).Select(p => (string)p);

        private static IEnumerable<JsonObject> Threads(BackendStore store, JsonObject user)
            => (store.Data["threads"] as JsonArray ?? new JsonArray()).Select(t => t.AsObject())
                .Where(t => Emails(t).Contains((string)user["email"], StringComparer.OrdinalIgnoreCase));

        private static IEnumerable<JsonObject> AllMessages(BackendStore store)
            => (store.Data["threads"] as JsonArray ?? new JsonArray()).SelectMany(t => Messages(t.AsObject()));

        /// <summary>
        /// Newest first. A message of the data file was sent "minutesAgo" minutes before now.
        /// </summary>
        private static IEnumerable<JsonObject> Messages(JsonObject thread)
            => (thread["messages"] as JsonArray ?? new JsonArray()).Select(m => m.AsObject()).OrderByDescending(Sent).ThenByDescending(m => (int?)m["id"]);

        /// <summary>
        /// A message of the data file is dated "minutesAgo" before the first time it is read.
        /// </summary>
        private static DateTime Sent(JsonObject message)
        {
            message["sent"] ??= Utc(DateTime.UtcNow.AddMinutes(-((int?)message["minutesAgo"] ?? 0)));
            return DateTime.Parse((string)message["sent"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
        }

        private static JsonObject FindUserById(BackendStore store, int? id)
            => store.Data["users"].AsArray().Select(u => u.AsObject()).FirstOrDefault(u => id != null && (int?)u["details"]?["id"] == id);

        private static JsonObject Contact(JsonObject user) => new JsonObject
        {
            ["forename"] = user?["details"]?["forename"]?.DeepClone(),
            ["surname"] = user?["details"]?["surname"]?.DeepClone()
        };

        private static JsonArray Participants(BackendStore store, JsonObject thread)
            => new JsonArray(Emails(thread).Select(store.FindUser).Where(u => u != null).Select(u => (JsonNode)new JsonObject
            {
                ["userId"] = u["details"]["id"].DeepClone(),
                ["contact"] = Contact(u)
            }).ToArray());

        private static JsonObject ThreadProperty(BackendStore store, JsonObject thread, bool withAddress)
        {
            var (_, property) = OfferEndpoints.FindProperty(store, (int?)thread["propertyId"] ?? 0);
            if (property == null)
                return null;

            var node = new JsonObject { ["id"] = property["id"]?.DeepClone() };
            if (withAddress)
                node["address"] = new JsonObject
                {
                    ["line1"] = property["addressLine1"]?.DeepClone(),
                    ["town"] = property["addressTown"]?.DeepClone(),
                    ["postcode"] = property["addressPostcode"]?.DeepClone()
                };
            return node;
        }

        /// <summary>
        /// A message is to the thread's other participant unless it names its recipient.
        /// </summary>
        private static JsonObject MessageNode(BackendStore store, JsonObject thread, JsonObject message, bool recipientContact)
        {
            var sender = store.FindUser((string)message["from"]);
            var to = (string)message["to"] ?? Emails(thread).FirstOrDefault(e => !string.Equals(e, (string)message["from"], StringComparison.OrdinalIgnoreCase));
            var recipient = store.FindUser(to);
            var recipientNode = new JsonObject { ["userId"] = recipient?["details"]?["id"]?.DeepClone() };
            if (recipientContact)
                recipientNode["contact"] = Contact(recipient);
            return new JsonObject
            {
                ["id"] = message["id"]?.DeepClone(),
                ["body"] = message["body"]?.DeepClone(),
                ["date"] = Utc(Sent(message)),
                ["read"] = (bool?)message["read"] ?? false,
                ["sender"] = new JsonObject { ["userId"] = sender?["details"]?["id"]?.DeepClone(), ["contact"] = Contact(sender) },
                ["recipient"] = recipientNode
            };
        }
    }
}
