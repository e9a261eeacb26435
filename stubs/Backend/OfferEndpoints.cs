// Stands in for the company's servers: the offers on a seller's properties and those a buyer made, and the feedback after viewings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Dranono.Backend
{
    /// <summary>
    /// "offers" and "feedback" of the data file are keyed by property id; each offer names its
    /// buyer and each feedback its viewer by e-mail. The bodies have the JSON names of the app's
    /// PropertyOfferResponseModel, OffersResponseModel, PropertiesResponseModel and
    /// FeedbackResultsResponseModel.
    /// </summary>
    public static class OfferEndpoints
    {
        public static void Map(WebApplication app, BackendStore store)
        {
            // OffersMyPropertyViewModel (IOffersServiceV3.GetOffers): the offers on one of the
            // user's own properties.
            app.MapGet("/app-gateway-api/v1/offers/byproperty", (HttpRequest request, int propertyId, int pageIndex, int pageSize, bool ascending) =>
                store.Authenticated(request, user => HomeResponses.Property(user, propertyId) == null
                    ? Results.NotFound()
                    : BackendStore.Json(OfferPage(store, Offers(store).Where(o => o.PropertyId == propertyId), pageIndex, pageSize, ascending))));

            // OffersMadeViewModel (IOffersServiceV3.GetOffersMade): the offers the user made.
            app.MapGet("/app-gateway-api/v1/offers", (HttpRequest request, int pageIndex, int pageSize, bool ascending) =>
                store.Authenticated(request, user => BackendStore.Json(OfferPage(store, Offers(store).Where(o => IsUser(o.Offer["offerer"], user)), pageIndex, pageSize, ascending))));

            // NotificationsController.NavigateToOffer (IOfferService.GetOffers): the offers on the
            // user's properties and those they made, grouped: a seller's open offers await their
            // action, a buyer's await the seller's response.
            app.MapGet("/api/offers/GetAll", (HttpRequest request, int? propertyId) =>
                store.Authenticated(request, user => BackendStore.Json(OfferGroups(store, user, propertyId))));

            // FeedbackMyPropertyViewModel (IPropertyServiceV3.GetProperties): the user's own
            // properties.
            app.MapGet("/app-gateway-api/v1/properties", (HttpRequest request) =>
                store.Authenticated(request, user => BackendStore.Json(new JsonObject
                {
                    ["properties"] = new JsonArray(Properties(user).Select(p => (JsonNode)SimpleProperty(user, p)).ToArray())
                })));

            // FeedbackMyPropertyViewModel (IFeedbackService.GetFeedback): one own property's
            // feedback with its summary.
            app.MapGet("/app-gateway-api/v1/feedback/byproperty", (HttpRequest request, int propertyId, int pageIndex, int pageSize, bool ascending) =>
                store.Authenticated(request, user => HomeResponses.Property(user, propertyId) == null
                    ? Results.NotFound()
                    : BackendStore.Json(FeedbackPage(store, AllFeedback(store).Where(f => f.PropertyId == propertyId), pageIndex, pageSize, ascending, true))));

            // IFeedbackService.GetLatestFeedback: the feedback given on the user's properties.
            app.MapGet("/app-gateway-api/v1/feedback/received", (HttpRequest request, int pageIndex, int pageSize, bool ascending) =>
                store.Authenticated(request, user => BackendStore.Json(FeedbackPage(store,
                    AllFeedback(store).Where(f => HomeResponses.Property(user, f.PropertyId) != null && f.Feedback["id"] != null), pageIndex, pageSize, ascending, false))));

            // FeedbackGivenViewModel (IFeedbackService.GetFeedbackLeft): the viewings the user
            // went to, with or without their feedback.
            app.MapGet("/app-gateway-api/v1/feedback", (HttpRequest request, int pageIndex, int pageSize, bool ascending) =>
                store.Authenticated(request, user => BackendStore.Json(FeedbackPage(store,
                    AllFeedback(store).Where(f => IsUser(f.Feedback["viewer"], user)), pageIndex, pageSize, ascending, false))));

            // FeedbackMyPropertyViewModel.MarkFeedbackItemsAsRead (IFeedbackService.MarkAsRead).
            app.MapPost("/api/ManageFeedback/MarkFeedbackAsRead", (HttpRequest request, int feedbackId) =>
                store.Authenticated(request, user =>
                {
                    lock (store)
                    {
                        var found = AllFeedback(store).FirstOrDefault(f => (int?)f.Feedback["id"] == feedbackId && HomeResponses.Property(user, f.PropertyId) != null);
                        if (found.Feedback == null)
                            return Results.NotFound();
                        found.Feedback["isRead"] = true;
                        return Results.Text("\"OK\"", "application/json");
                    }
                }));

            // LeaveFeedbackEntryViewModel (IFeedbackService.LeaveFeedback): the viewer's feedback
            // on their viewing, told by its booking id.
            app.MapPost("/api/ManageFeedback/Post", (HttpRequest request, JsonObject body) =>
                store.Authenticated(request, user => UpdateViewing(store, user, body, feedback =>
                {
                    feedback["presentation"] = Read(body, "presentation")?.DeepClone();
                    feedback["suitability"] = Read(body, "suitability")?.DeepClone();
                    feedback["price"] = Read(body, "price")?.DeepClone();
                    feedback["comments"] = Read(body, "comments")?.DeepClone();
                    feedback["isRead"] = false;
                })));

            // FeedbackGivenItemViewModel.LeaveFeedBackDeclined (IFeedbackService.DeclineFeedback).
            app.MapPost("/api/ManageFeedback/UpdateDeclinedFeedback", (HttpRequest request, JsonObject body) =>
                store.Authenticated(request, user => UpdateViewing(store, user, body, feedback =>
                {
                    feedback["declined"] = (bool?)Read(body, "declinedToLeaveFeedback") ?? true;
                })));
        }

        /// <summary>
        /// The request models are sent with their own property names (some camel-case, some not).
        /// </summary>
        private static JsonNode Read(JsonObject body, string name)
            => body.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value;

        /// <summary>
        /// Finds the user's viewing by its booking id; feedback left on it gets the next id.
        /// </summary>
        private static IResult UpdateViewing(BackendStore store, JsonObject user, JsonObject body, Action<JsonObject> change)
        {
            var bookingId = (int?)Read(body, "bookingId");
            lock (store)
            {
                var all = AllFeedback(store).ToList();
                var found = all.FirstOrDefault(f => (int?)f.Feedback["bookingId"] == bookingId && IsUser(f.Feedback["viewer"], user));
                if (found.Feedback == null)
                    return Results.NotFound();
                change(found.Feedback);
                found.Feedback["id"] ??= all.Max(f => (int?)f.Feedback["id"] ?? 0) + 1;
                return Results.Text("\"OK\"", "application/json");
            }
        }

        private static bool IsUser(JsonNode email, JsonObject user)
            => string.Equals((string)email, (string)user["email"], StringComparison.OrdinalIgnoreCase);

        private static IEnumerable<JsonObject> Properties(JsonObject user)
            => (user["properties"] as JsonArray)?.Select(p => p.AsObject()) ?? Enumerable.Empty<JsonObject>();

        /// <summary>
        /// A property of the data file with the user who owns it.
        /// </summary>
        public static (JsonObject Owner, JsonObject Property) FindProperty(BackendStore store, int propertyId)
        {
            foreach (var user in store.Data["users"].AsArray().Select(u => u.AsObject()))
            {
                var property = Properties(user).FirstOrDefault(p => (int?)p["id"] == propertyId);
                if (property != null)
                    return (user, property);
            }

            return (null, null);
        }

        /// <summary>
        /// UserModel: the user's ids and name.
        /// </summary>
        public static JsonObject UserModel(JsonObject user)
        {
            var details = user?["details"];
            return details == null ? null : new JsonObject
            {
                ["publicUserId"] = details["publicUserId"]?.DeepClone(),
                ["userId"] = details["id"]?.DeepClone(),
                ["title"] = details["title"]?.DeepClone(),
                ["firstName"] = details["forename"]?.DeepClone(),
                ["lastName"] = details["surname"]?.DeepClone()
            };
        }

        /// <summary>
        /// SimplePropertyModel of a property of the data file.
        /// </summary>
        public static JsonObject SimpleProperty(JsonObject owner, JsonObject property) => new JsonObject
        {
            ["id"] = property["id"]?.DeepClone(),
            ["address"] = new JsonObject
            {
                ["line1"] = property["addressLine1"]?.DeepClone(),
                ["line2"] = property["addressLine2"]?.DeepClone(),
                ["town"] = property["addressTown"]?.DeepClone(),
                ["postcode"] = property["addressPostcode"]?.DeepClone()
            },
            ["imageUrl"] = property["primaryImageUrl"]?.DeepClone(),
            ["askingPrice"] = property["marketPrice"]?.DeepClone(),
            ["priceText"] = property["marketPriceFormatted"]?.DeepClone(),
            ["isToLet"] = (bool?)property["toLet"] ?? false,
            ["owner"] = UserModel(owner),
            ["lastActionCompleted"] = property["lastActionCompleted"]?.DeepClone(),
            ["publishDate"] = property["publishDate"]?.DeepClone()
        };

        private static IEnumerable<(int PropertyId, JsonObject Offer)> Offers(BackendStore store)
            => (store.Data["offers"] as JsonObject ?? new JsonObject())
                .SelectMany(p => (p.Value as JsonArray ?? new JsonArray()).Select(o => (int.Parse(p.Key, CultureInfo.InvariantCulture), o.AsObject())));

        private static IEnumerable<(int PropertyId, JsonObject Feedback)> AllFeedback(BackendStore store)
            => (store.Data["feedback"] as JsonObject ?? new JsonObject())
                .SelectMany(p => (p.Value as JsonArray ?? new JsonArray()).Select(f => (int.Parse(p.Key, CultureInfo.InvariantCulture), f.AsObject())));

        /// <summary>
        /// "daysAgo" days before now, so the data file never goes stale.
        /// </summary>
        public static string DaysAgo(JsonNode days)
            => MessagingEndpoints.Utc(DateTime.UtcNow.Date.AddDays(-((int?)days ?? 0)).AddHours(10));

        private static JsonObject PagingMetaData(int total, int pageIndex, int pageSize) => new JsonObject
        {
            ["pageCount"] = Math.Max(1, (total + Math.Max(1, pageSize) - 1) / Math.Max(1, pageSize)),
            ["pageNumber"] = pageIndex,
            ["pageSize"] = pageSize,
            ["totalItemCount"] = total
        };

        /// <summary>
        /// Pages are numbered from 1, ordered by date.
        /// </summary>
        private static List<T> Page<T>(IEnumerable<T> items, Func<T, int> daysAgo, int pageIndex, int pageSize, bool ascending)
        {
            var ordered = ascending ? items.OrderByDescending(daysAgo) : items.OrderBy(daysAgo);
            return ordered.Skip(Math.Max(0, pageIndex - 1) * pageSize).Take(pageSize).ToList();
        }

        /// <summary>
        /// PropertyOfferResponseModel.
        /// </summary>
        private static JsonObject OfferPage(BackendStore store, IEnumerable<(int PropertyId, JsonObject Offer)> offers, int pageIndex, int pageSize, bool ascending)
        {
            var all = offers.ToList();
            var page = Page(all, o => (int?)o.Offer["daysAgo"] ?? 0, pageIndex, pageSize, ascending);
            return new JsonObject
            {
                ["offers"] = new JsonArray(page.Select(o =>
                {
                    var (owner, property) = FindProperty(store, o.PropertyId);
                    return (JsonNode)new JsonObject
                    {
                        ["id"] = o.Offer["id"]?.DeepClone(),
                        ["amount"] = o.Offer["amount"]?.DeepClone(),
                        ["status"] = o.Offer["status"]?.DeepClone(),
                        ["dateActioned"] = DaysAgo(o.Offer["daysAgo"]),
                        ["offerer"] = UserModel(store.FindUser((string)o.Offer["offerer"])),
                        ["property"] = property == null ? null : SimpleProperty(owner, property)
                    };
                }).ToArray()),
                ["pagingMetaData"] = PagingMetaData(all.Count, pageIndex, pageSize)
            };
        }

        /// <summary>
        /// OffersResponseModel: OfferItemResponseModels by group.
        /// </summary>
        private static JsonObject OfferGroups(BackendStore store, JsonObject user, int? propertyId)
        {
            var groups = new Dictionary<string, JsonArray>
            {
                ["offersAwaitingAction"] = new JsonArray(),
                ["offersAwaitingResponse"] = new JsonArray(),
                ["offersHistoryAccepted"] = new JsonArray(),
                ["offersHistoryRejected"] = new JsonArray()
            };
            foreach (var (id, offer) in Offers(store).Where(o => propertyId == null || o.PropertyId == propertyId))
            {
                var (owner, property) = FindProperty(store, id);
                var isSeller = owner != null && IsUser(owner["email"], user);
                var isBuyer = IsUser(offer["offerer"], user);
                if (property == null || (!isSeller && !isBuyer))
                    continue;

                var buyer = store.FindUser((string)offer["offerer"]);
                var status = (string)offer["status"];
                var group = status switch
                {
                    "Accepted" or "Acceptable" => "offersHistoryAccepted",
                    "Declined" or "WithdrawOffer" or "Withdrawn" => "offersHistoryRejected",
                    _ => isSeller ? "offersAwaitingAction" : "offersAwaitingResponse"
                };
                groups[group].Add(new JsonObject
                {
                    ["offerId"] = offer["id"]?.DeepClone(),
                    ["propertyId"] = id,
                    ["imageUrl"] = property["primaryImageUrl"]?.DeepClone(),
                    ["address"] = property["address"]?.DeepClone(),
                    ["propertyAddress"] = property["address"]?.DeepClone(),
                    ["offerStatus"] = status,
                    ["isSeller"] = isSeller,
                    ["isBuyer"] = isBuyer,
                    ["buyerName"] = $"{(string)buyer?["details"]?["forename"]} {(string)buyer?["details"]?["surname"]}",
                    ["sellerName"] = $"{(string)owner["details"]?["forename"]} {(string)owner["details"]?["surname"]}",
                    ["buyerOfferAmount"] = offer["amount"]?.DeepClone(),
                    ["lastAmount"] = offer["amount"]?.DeepClone(),
                    ["actionDate"] = DaysAgo(offer["daysAgo"]),
                    ["isAccepted"] = group == "offersHistoryAccepted",
                    ["toLet"] = (bool?)property["toLet"] ?? false,
                    ["marketPrice"] = property["marketPrice"]?.DeepClone(),
                    ["marketPriceFormatted"] = property["marketPriceFormatted"]?.DeepClone()
                });
            }

            return new JsonObject(groups.Select(g => KeyValuePair.Create(g.Key, (JsonNode)g.Value)));
        }

        /// <summary>
        /// FeedbackResultsResponseModel; the summary, on a property's page, counts the viewings
        /// still awaiting feedback (none left yet, within the 14 days the app allows) and averages
        /// the ratings of the feedback received.
        /// </summary>
        private static JsonObject FeedbackPage(BackendStore store, IEnumerable<(int PropertyId, JsonObject Feedback)> feedback, int pageIndex, int pageSize, bool ascending, bool withSummary)
        {
            var all = feedback.ToList();
            var page = Page(all, f => (int?)f.Feedback["viewingDaysAgo"] ?? 0, pageIndex, pageSize, ascending);
            var received = all.Where(f => f.Feedback["id"] != null && (bool?)f.Feedback["declined"] != true).Select(f => f.Feedback).ToList();
            int Average(string key) => received.Count == 0 ? 0 : (int)Math.Round(received.Average(f => (double?)f[key] ?? 0), MidpointRounding.AwayFromZero);

            return new JsonObject
            {
                ["pagingMetaData"] = PagingMetaData(all.Count, pageIndex, pageSize),
                ["feedbackSummary"] = withSummary
                    ? new JsonObject
                    {
                        ["totalFeedbackAwaiting"] = all.Count(f => f.Feedback["id"] == null && ((int?)f.Feedback["viewingDaysAgo"] ?? 0) < 14),
                        ["totalFeedbackReceived"] = received.Count,
                        ["averagePresentationRating"] = Average("presentation"),
                        ["averageSuitabilityRating"] = Average("suitability"),
                        ["averagePriceRating"] = Average("price")
                    }
                    : null,
                ["feedback"] = new JsonArray(page.Select(f =>
                {
                    var (owner, property) = FindProperty(store, f.PropertyId);
                    return (JsonNode)new JsonObject
                    {
                        ["id"] = f.Feedback["id"]?.DeepClone(),
                        ["viewingDate"] = DaysAgo(f.Feedback["viewingDaysAgo"]),
                        ["bookingId"] = f.Feedback["bookingId"]?.DeepClone(),
                        ["user"] = UserModel(store.FindUser((string)f.Feedback["viewer"])),
                        ["property"] = property == null ? null : SimpleProperty(owner, property),
                        ["presentationRating"] = f.Feedback["presentation"]?.DeepClone(),
                        ["suitabilityRating"] = f.Feedback["suitability"]?.DeepClone(),
                        ["priceRating"] = f.Feedback["price"]?.DeepClone(),
                        ["comments"] = f.Feedback["comments"]?.DeepClone(),
                        ["isRead"] = (bool?)f.Feedback["isRead"] ?? false,
                        ["declinedToLeaveFeedback"] = (bool?)f.Feedback["declined"] ?? false,
                        ["isAccompaniedViewing"] = false
                    };
                }).ToArray())
            };
        }
    }
}
