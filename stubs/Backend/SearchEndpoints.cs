// Stands in for the company's servers: location search, property search, listing details and their EPC, and what buyers save.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Dranono.Backend
{
    public static class SearchEndpoints
    {
        private const string Assets = "https://assets.homesales.example/listings/";

        private static readonly string[] TypeNames = { "Any", "House", "Bungalow", "Flat", "Land", "Commercial", "Other" };

        /// <summary>
        /// One listing a user has saved or noted interest in; noting interest also saves it, as
        /// PropertyDetailsViewModel shows it.
        /// </summary>
        private class Saved
        {
            public int Id;
            public int ListingId;
            public bool Tracked;
            public bool Noted;
            public DateTime DateTracked;
            public DateTime? DateOfInterest;
        }

        public static void Map(WebApplication app, BackendStore store)
        {
            // What each user saves, by e-mail, in memory only.
            var saved = new Dictionary<string, List<Saved>>(StringComparer.OrdinalIgnoreCase);
            var nextSavedId = 0;

            List<Saved> SavedOf(JsonObject user)
            {
                var email = (string)user["email"];
                if (!saved.TryGetValue(email, out var list))
                    saved[email] = list = new List<Saved>();
                return list;
            }

            Saved Find(JsonObject user, int listingId)
            {
                lock (store)
                    return SavedOf(user).FirstOrDefault(s => s.ListingId == listingId);
            }

            // Sets the flags of one listing for the user; an entry neither saved nor noted is dropped.
            void Change(JsonObject user, int listingId, bool? tracked, bool? noted)
            {
                lock (store)
                {
                    var list = SavedOf(user);
                    var entry = list.FirstOrDefault(s => s.ListingId == listingId);
                    if (entry == null)
                        list.Add(entry = new Saved { Id = ++nextSavedId, ListingId = listingId, DateTracked = DateTime.UtcNow });
                    if (tracked == true && !entry.Tracked)
                        entry.DateTracked = DateTime.UtcNow;
                    entry.Tracked = tracked ?? entry.Tracked;
                    if (noted == true && !entry.Noted)
                        entry.DateOfInterest = DateTime.UtcNow;
                    entry.Noted = noted ?? entry.Noted;
                    if (!entry.Tracked && !entry.Noted)
                        list.Remove(entry);
                }
            }

            // LocationServiceWrapper.Search (ILocationService.GetSuggestions): the places whose name
            // holds the typed text; served logged out too.
            app.MapGet("/api/v1/suggestions", (string searchText, int? pageSize) =>
            {
                var found = Places(store).Where(p => ((string)p["name"]).Contains((searchText ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase))
                    .Take(pageSize ?? 20)
                    .Select(p => (JsonNode)new JsonObject { ["id"] = (string)p["id"], ["name"] = (string)p["name"] });
                return BackendStore.Json(new JsonObject { ["locations"] = new JsonArray(found.ToArray()) });
            });

            // LocationServiceWrapper.GeocodeQueryModel (IPBGeocodeService): the app sends
            // "{location},UK"; a place of the file is found by its name.
            app.MapGet("/propertysearch-geocode-api/v1/geocode/getgeocodeddata", (string address) =>
            {
                var name = (address ?? string.Empty).EndsWith(",UK", StringComparison.OrdinalIgnoreCase) ? address.Substring(0, address.Length - 3) : address ?? string.Empty;
                var place = Places(store).FirstOrDefault(p => string.Equals((string)p["name"], name.Trim(), StringComparison.OrdinalIgnoreCase)
                    || string.Equals(((string)p["name"]).Split(',')[0], name.Trim(), StringComparison.OrdinalIgnoreCase));
                return BackendStore.Json(place == null
                    ? new JsonObject { ["status"] = "ZERO_RESULTS", ["results"] = new JsonArray() }
                    : new JsonObject
                    {
                        ["status"] = "OK",
                        ["results"] = new JsonArray(new JsonObject { ["location"] = new JsonObject { ["lat"] = (double)place["lat"], ["lng"] = (double)place["lng"] } })
                    });
            });

            // PropertySearchResultsViewModel and BuyersHomeViewModel (IPropertySearchService): the
            // listings that match the query's criteria, sorted and paged as asked; served logged out too.
            app.MapGet("/api/search", (HttpRequest request) => BackendStore.Json(Search(store, request.Query)));

            // PropertyDetailsViewModel (IPropertyDetailService): the listing, with whether the user of
            // the session (if any) owns, saves or noted interest in it.
            app.MapGet("/api/Propertylisting/{propertyId:int}", (HttpRequest request, int propertyId) =>
            {
                var listing = Listing(store, propertyId);
                if (listing == null)
                    return Results.NotFound();
                var user = store.UserOf(request);
                var entry = user == null ? null : Find(user, propertyId);
                return BackendStore.Json(Detail(listing, user, entry));
            });

            app.MapGet("/api/PropertyAttributes/{propertyId:int}", (int propertyId) =>
            {
                var listing = Listing(store, propertyId);
                if (listing == null)
                    return Results.NotFound();
                var attributes = listing["attributes"]?.DeepClone() as JsonArray
                    ?? new JsonArray(new JsonObject { ["title"] = "The property", ["description"] = Text(listing, "description") });
                return BackendStore.Json(new JsonObject { ["attributes"] = attributes });
            });

            // IRegulatoryCertificateService: the EPC's address as a JSON string, 404 when the listing
            // has none (the app then hides the EPC button).
            app.MapGet("/api/RegulatoryCertificateUrl/{propertyId:int}", (int propertyId) =>
                Listing(store, propertyId)?["epcUrl"] is JsonNode url ? BackendStore.Json(url.DeepClone()) : Results.NotFound());

            // The EPC document itself, which the PDF handler downloads: a PDF header and the listing's address.
            app.MapGet("/epc/{file}", (string file) =>
            {
                var listing = Listings(store).FirstOrDefault(l => ((string)l["epcUrl"] ?? string.Empty).EndsWith("/epc/" + file, StringComparison.OrdinalIgnoreCase));
                return listing == null ? Results.NotFound() : Results.Text($"%PDF-1.4\n% Energy Performance Certificate: {FullAddress(listing)}\n%%EOF\n", "application/pdf");
            });

            // PropertyDetailsViewModel's save and note-interest buttons (IPropertyTrackService).
            app.MapPost("/api/propertytrack/trackproperty/{propertyId:int}", (HttpRequest request, int propertyId) =>
                Track(store, request, propertyId, user => Change(user, propertyId, true, null)));
            app.MapDelete("/api/propertytrack/{propertyId:int}", (HttpRequest request, int propertyId) =>
                Track(store, request, propertyId, user => Change(user, propertyId, false, null)));
            app.MapPost("/api/propertytrack/registernoteofinterest/{propertyId:int}", (HttpRequest request, int propertyId) =>
                Track(store, request, propertyId, user => Change(user, propertyId, true, true)));
            app.MapPost("/api/propertytrack/withdrawnoteofinterest/{propertyId:int}", (HttpRequest request, int propertyId) =>
                Track(store, request, propertyId, user => Change(user, propertyId, false, false)));

            // SavedPropertiesViewModel (IPropertyTrackGraphQLService): the saved list, paged by
            // cursor, and the save / remove mutations, which answer with the list as it now is.
            store.GraphQL["TrackedProperties"] = (user, variables) =>
            {
                var input = variables?["trackedPropertiesInput"];
                lock (store)
                    return TrackedData(store, user, SavedOf(user), (string)input?["trackType"], (string)input?["cursor"], (int?)input?["limit"] ?? 50);
            };
            store.GraphQL["RegisterTrackedProperty"] = (user, variables) => TrackMutation(store, user, variables, SavedOf, (id, noted) => Change(user, id, true, noted ? true : null));
            store.GraphQL["WithdrawTrackedProperty"] = (user, variables) => TrackMutation(store, user, variables, SavedOf, (id, noted) => Change(user, id, false, noted ? false : null));
        }

        private static IResult Track(BackendStore store, HttpRequest request, int propertyId, Action<JsonObject> change)
        {
            return store.Authenticated(request, user =>
            {
                if (Listing(store, propertyId) == null)
                    return Results.NotFound();
                change(user);
                return Results.Text(string.Empty);
            });
        }

        private static JsonNode TrackMutation(BackendStore store, JsonObject user, JsonNode variables, Func<JsonObject, List<Saved>> savedOf, Action<int, bool> change)
        {
            var input = variables?["trackPropertyInput"];
            var propertyId = (int?)input?["propertyId"] ?? 0;
            if (Listing(store, propertyId) == null)
                return null;
            change(propertyId, (string)input?["trackType"] == "NoteOfInterest");
            lock (store)
                return TrackedData(store, user, savedOf(user), null, null, 50);
        }

        /// <summary>
        /// data.user.trackedProperties of the .graphql files: newest saved first; a cursor is the
        /// saved entry's id, and the page after it starts with the next entry.
        /// </summary>
        private static JsonObject TrackedData(BackendStore store, JsonObject user, List<Saved> saved, string trackType, string cursor, int limit)
        {
            var all = saved
                .Where(s => trackType == "Tracked" ? s.Tracked : trackType == "NoteOfInterest" ? s.Noted : true)
                .OrderByDescending(s => s.DateTracked).ThenByDescending(s => s.Id)
                .ToList();
            var start = cursor == null ? 0 : all.FindIndex(s => s.Id.ToString(CultureInfo.InvariantCulture) == cursor) + 1;
            var page = all.Skip(start).Take(limit).ToList();
            var edges = page.Select(s =>
            {
                var listing = Listing(store, s.ListingId);
                var node = new JsonObject
                {
                    ["id"] = s.Id,
                    ["userId"] = (int?)user["details"]?["id"],
                    ["property"] = new JsonObject
                    {
                        ["id"] = s.ListingId,
                        ["address"] = new JsonObject
                        {
                            ["line1"] = Text(listing, "line1"),
                            ["line2"] = Text(listing, "line2") ?? string.Empty,
                            ["town"] = Text(listing, "town"),
                            ["county"] = Text(listing, "county"),
                            ["postcode"] = Text(listing, "postcode")
                        },
                        ["bedrooms"] = (int?)listing?["bedrooms"] ?? 0,
                        ["marketPrice"] = (decimal?)listing?["marketPrice"] ?? 0,
                        ["primaryImageUrl"] = Images(listing).FirstOrDefault(),
                        ["lastActionCompleted"] = "Publish",
                        ["toLet"] = (bool?)listing?["toLet"] ?? false,
                        ["rentFrequency"] = (int?)listing?["rentFrequency"]
                    },
                    ["dateTracked"] = s.DateTracked.ToString("o", CultureInfo.InvariantCulture),
                    ["notificationOfInterest"] = s.Noted
                };
                if (s.DateOfInterest.HasValue)
                    node["dateOfInterest"] = s.DateOfInterest.Value.ToString("o", CultureInfo.InvariantCulture);
                return (JsonNode)new JsonObject { ["cursor"] = s.Id.ToString(CultureInfo.InvariantCulture), ["node"] = node };
            });
            return new JsonObject
            {
                ["user"] = new JsonObject
                {
                    ["trackedProperties"] = new JsonObject
                    {
                        ["edges"] = new JsonArray(edges.ToArray()),
                        ["pageInfo"] = new JsonObject { ["hasPreviousPage"] = start > 0, ["hasNextPage"] = start + page.Count < all.Count },
                        ["totalCount"] = all.Count
                    }
                }
            };
        }

        private static IEnumerable<JsonObject> Places(BackendStore store) =>
            (store.Data["places"] as JsonArray ?? new JsonArray()).Select(p => p.AsObject());

        private static IEnumerable<JsonObject> Listings(BackendStore store) =>
            (store.Data["listings"] as JsonArray ?? new JsonArray()).Select(p => p.AsObject());

        private static JsonObject Listing(BackendStore store, int id) => Listings(store).FirstOrDefault(l => (int?)l["id"] == id);

        private static string Text(JsonObject listing, string key) => (string)listing?[key];

        private static string FullAddress(JsonObject l) => string.Join(", ", new[] { Text(l, "line1"), Text(l, "line2"), Text(l, "town"), Text(l, "postcode") }.Where(p => !string.IsNullOrEmpty(p)));

        private static string[] Images(JsonObject listing) =>
            (listing?["images"] as JsonArray)?.Select(i => (string)i).ToArray()
            ?? (listing == null ? Array.Empty<string>() : new[] { $"{Assets}{(int)listing["id"]}/medium/1.jpg" });

        private static string ListingUrl(JsonObject l) => $"https://www.homesales.example/{((bool?)l["toLet"] == true ? "property-to-rent" : "property-for-sale")}/{(int)l["id"]}";

        /// <summary>
        /// Miles between two points on the earth's surface.
        /// </summary>
        public static double Miles(double lat1, double lng1, double lat2, double lng2)
        {
            double Radians(double degrees) => degrees * Math.PI / 180;
            var a = Math.Pow(Math.Sin(Radians(lat2 - lat1) / 2), 2)
                + Math.Cos(Radians(lat1)) * Math.Cos(Radians(lat2)) * Math.Pow(Math.Sin(Radians(lng2 - lng1) / 2), 2);
            return 3958.8 * 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }

        /// <summary>
        /// PropertySearchResultsModel for the query string that Refit builds from
        /// PropertySearchQueryModel; a criterion left out does not filter.
        /// </summary>
        private static JsonObject Search(BackendStore store, IQueryCollection query)
        {
            double? Number(string key) => double.TryParse(query[key], NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : null;
            bool Flag(string key) => bool.TryParse(query[key], out var b) && b;

            var lat = Number("latitude");
            var lng = Number("longitude");
            var hasCentre = lat.HasValue && lng.HasValue && !(lat == 0 && lng == 0);
            var radius = Number("searchRadius");
            var type = Number("type");
            var toLet = Flag("toLet");
            var soldOrLet = Flag("soldOrLet");
            var pageSize = Math.Max(1, (int)(Number("pageSize") ?? 20));
            var pageNumber = Math.Max(1, (int)(Number("pageNumber") ?? 1));

            var matches = Listings(store)
                .Select(l => (Listing: l, Distance: hasCentre ? Miles(lat.Value, lng.Value, (double)l["lat"], (double)l["lng"]) : (double?)null))
                .Where(m => ((bool?)m.Listing["toLet"] ?? false) == toLet)
                .Where(m => soldOrLet || (bool?)m.Listing["sold"] != true)
                .Where(m => radius == null || m.Distance == null || m.Distance <= radius)
                .Where(m => type == null || (int?)m.Listing["type"] == (int)type)
                .Where(m => Number("priceFrom") is not double min || (double)m.Listing["marketPrice"] >= min)
                .Where(m => Number("priceTo") is not double max || (double)m.Listing["marketPrice"] <= max)
                .Where(m => Number("bedroomsFrom") is not double fewest || ((int?)m.Listing["bedrooms"] ?? 0) >= fewest)
                .Where(m => Number("bedroomsTo") is not double most || ((int?)m.Listing["bedrooms"] ?? 0) <= most);

            // PropertySearchSortBy: 1 distance, 2 highest price, 3 lowest price, 4 most recent.
            matches = (int)(Number("sortBy") ?? 4) switch
            {
                1 => matches.OrderBy(m => m.Distance ?? 0),
                2 => matches.OrderByDescending(m => (double)m.Listing["marketPrice"]),
                3 => matches.OrderBy(m => (double)m.Listing["marketPrice"]),
                _ => matches.OrderByDescending(m => Text(m.Listing, "dateAdded"), StringComparer.Ordinal)
            };

            var all = matches.ToList();
            var page = all.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
            var pageCount = (all.Count + pageSize - 1) / pageSize;
            var results = page.Select(m => (JsonNode)Result(m.Listing, m.Distance));
            return new JsonObject
            {
                ["distinctPropertyStyles"] = new JsonArray(),
                ["metaData"] = new JsonObject
                {
                    ["pageCount"] = pageCount,
                    ["totalItemCount"] = all.Count,
                    ["pageNumber"] = pageNumber,
                    ["pageSize"] = pageSize,
                    ["hasPreviousPage"] = pageNumber > 1,
                    ["isLastPage"] = pageNumber >= pageCount,
                    ["lastItemOnPage"] = (pageNumber - 1) * pageSize + page.Count,
                    ["listingSubTypes"] = new JsonArray()
                },
                ["properties"] = new JsonArray(results.ToArray()),
                ["queryTime"] = 1
            };
        }

        /// <summary>
        /// SearchPropertyResult.
        /// </summary>
        private static JsonObject Result(JsonObject l, double? distance)
        {
            var images = Images(l);
            var toLet = (bool?)l["toLet"] == true;
            return new JsonObject
            {
                ["id"] = (int)l["id"],
                ["listingId"] = "L" + (int)l["id"],
                ["title"] = Text(l, "title"),
                ["address"] = FullAddress(l),
                ["shortAddress"] = $"{Text(l, "line1")}, {Text(l, "town")}",
                ["marketPrice"] = (decimal)l["marketPrice"],
                ["image"] = new JsonObject { ["mediumImage"] = images.FirstOrDefault(), ["thumbnail"] = images.FirstOrDefault(), ["title"] = Text(l, "title"), ["imageCount"] = images.Length },
                ["description"] = Text(l, "description") ?? Text(l, "title"),
                ["postcode"] = Text(l, "postcode"),
                ["toLet"] = toLet,
                ["priceQualifier"] = null,
                ["rentFrequency"] = toLet ? "pcm" : null,
                ["underOffer"] = (bool?)l["underOffer"] ?? false,
                ["sold"] = (bool?)l["sold"] ?? false,
                ["listingUrl"] = ListingUrl(l),
                ["bedrooms"] = (int?)l["bedrooms"],
                ["type"] = TypeNames[Math.Clamp((int?)l["type"] ?? 0, 0, TypeNames.Length - 1)],
                ["location"] = Text(l, "town"),
                ["distance"] = distance.HasValue ? Math.Round(distance.Value, 1) : null,
                ["style"] = Text(l, "style")
            };
        }

        /// <summary>
        /// SearchPropertyDetailResponseModel (no JSON names there: Newtonsoft matches these
        /// case-insensitively).
        /// </summary>
        private static JsonObject Detail(JsonObject l, JsonObject user, Saved entry)
        {
            var id = (int)l["id"];
            var images = Images(l).Select((url, i) => (JsonNode)new JsonObject { ["id"] = i + 1, ["url"] = url.Replace("/medium/", "/large/"), ["thumbnailUrl"] = url, ["title"] = $"Photo {i + 1}" });
            var streetView = l["streetView"]?.DeepClone() ?? new JsonObject { ["latitude"] = (double)l["lat"], ["longitude"] = (double)l["lng"] };
            return new JsonObject
            {
                ["id"] = id,
                ["listingId"] = "L" + id,
                ["userId"] = (int?)l["sellerId"] ?? 0,
                ["loggedInUserId"] = (int?)user?["details"]?["id"] ?? 0,
                ["address"] = FullAddress(l),
                ["postcode"] = Text(l, "postcode"),
                ["title"] = Text(l, "title"),
                ["description"] = Text(l, "description") ?? $"A {Text(l, "title")} in {Text(l, "town")}.",
                ["marketPrice"] = (decimal)l["marketPrice"],
                ["toLet"] = (bool?)l["toLet"] ?? false,
                ["isLive"] = (bool?)l["sold"] != true,
                ["primaryImageUrl"] = Images(l).FirstOrDefault(),
                ["primaryImageThumbnail"] = Images(l).FirstOrDefault(),
                ["images"] = new JsonArray(images.ToArray()),
                ["starPoints"] = l["starPoints"]?.DeepClone() ?? new JsonArray(),
                ["isTracked"] = entry?.Tracked ?? false,
                ["hasUserNotedInterest"] = entry?.Noted ?? false,
                ["floorplanUrl"] = Text(l, "floorplanUrl"),
                ["latitude"] = (double)l["lat"],
                ["longitude"] = (double)l["lng"],
                ["rentFrequency"] = (int?)l["rentFrequency"],
                ["underOffer"] = (bool?)l["underOffer"] ?? false,
                ["sold"] = (bool?)l["sold"] ?? false,
                ["tenancy"] = l["tenancy"]?.DeepClone(),
                ["streetViewData"] = streetView,
                ["regionType"] = (int?)l["regionType"],
                ["timeZone"] = "Europe/London",
                ["isWithdrawn"] = false,
                ["features"] = new JsonObject { ["bedrooms"] = (int?)l["bedrooms"], ["bathrooms"] = (int?)l["bathrooms"], ["receptions"] = (int?)l["receptions"] },
                ["propertyPrice"] = new JsonObject { ["marketPrice"] = (decimal)l["marketPrice"] },
                ["tenure"] = Text(l, "tenure"),
                ["tenureDetails"] = l["taxBand"] == null ? null : new JsonObject { ["taxBand"] = (int)l["taxBand"] }
            };
        }
    }
}
