// Stands in for the company's servers: a seller's own properties (dashboard details, the property not yet live, its valuation report, the asking price).
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Dranono.Backend
{
    public static class PropertyEndpoints
    {
        /// <summary>
        /// The PriceQualifier numbers of the dashboard, by the names ChangePriceViewModel sends.
        /// </summary>
        private static readonly string[] PriceQualifierNames =
        {
            "Default", "Poa", "GuidePrice", "FixedPrice", "OffersInExcessOf", "Oiro", "SaleByTender", "From", null,
            "SharedOwnership", "OffersOver", "PartBuyPartRent", "SharedEquity"
        };

        public static void Map(WebApplication app, BackendStore store)
        {
            // MyPropertyViewModel (IPropertyGraphQLService.GetPropertyDetails): the property of the
            // "propertyInput" variable with its days on the market and its expert.
            store.GraphQL["MyPropertyDetails"] = (user, variables) =>
            {
                var property = HomeResponses.Property(user, (int?)variables?["propertyInput"]?["id"] ?? 0);
                return new JsonObject
                {
                    ["user"] = new JsonObject
                    {
                        ["property"] = property == null ? null : new JsonObject
                        {
                            ["id"] = (int)property["id"],
                            ["comingSoon"] = (bool?)property["comingSoon"] ?? false,
                            ["daysOnMarket"] = (int?)property["report"]?["daysOnMarket"] ?? 0,
                            ["expert"] = property["expert"] is JsonObject expert
                                ? new JsonObject
                                {
                                    ["userId"] = (int)expert["id"],
                                    ["phones"] = new JsonArray(new JsonObject { ["number"] = (string)expert["phone"], ["primary"] = true }),
                                    ["contact"] = new JsonObject { ["forename"] = (string)expert["forename"], ["surname"] = (string)expert["surname"] }
                                }
                                : null
                        }
                    }
                };
            };

            // UnpublishedPropertyViewModel and the property list (IPropertyService.GetPreactivePropertyDetails).
            app.MapGet("/property-api/v2/Preactive/{propertyId:int}", (HttpRequest request, int propertyId) =>
                store.Authenticated(request, user => HomeResponses.Property(user, propertyId) is JsonObject property
                    ? BackendStore.Json(Preactive(user, property))
                    : Results.NotFound()));

            // ValuationReportViewModel (IValuationService.GetValuationReport): the valuation of one of
            // the user's properties, with its address, owner and expert.
            app.MapGet("/api/ProfessionalValuationApi/GetValuation", (HttpRequest request, int valuationId) =>
                store.Authenticated(request, user =>
                {
                    var property = (user["properties"] as JsonArray ?? new JsonArray()).Select(p => p.AsObject())
                        .FirstOrDefault(p => (int?)p["valuation"]?["id"] == valuationId);
                    return property == null ? Results.NotFound() : BackendStore.Json(ValuationReport(user, property));
                }));

            // ChangePriceViewModel (IPropertyService.CanEditPrice): the user's own property may be edited.
            app.MapGet("/api/price/editable/{propertyId:int}", (HttpRequest request, int propertyId) =>
                store.Authenticated(request, user => HomeResponses.Property(user, propertyId) != null
                    ? BackendStore.Json(new JsonObject { ["value"] = true, ["reason"] = null })
                    : Results.NotFound()));

            // ChangePriceViewModel (IPropertyService.UpdateMrketingPrice): the new price and qualifier
            // are kept, so the dashboard and the property list show them next.
            app.MapPost("/api/property/marketingprice", async (HttpRequest request) =>
            {
                var body = await BackendStore.ReadBody(request);
                return store.Authenticated(request, user =>
                {
                    var property = HomeResponses.Property(user, (int?)body?["propertyId"] ?? 0);
                    var price = (decimal?)body?["price"];
                    var qualifierName = (string)body?["priceQualifier"];
                    var qualifier = qualifierName == null ? -1 : Array.IndexOf(PriceQualifierNames, qualifierName);
                    if (property == null)
                        return Results.NotFound();
                    if (price == null || qualifier < 0)
                        return Results.BadRequest();

                    lock (store)
                    {
                        property["marketPrice"] = price.Value;
                        property["priceQualifier"] = qualifier;
                        property["marketPriceFormatted"] = string.Format(CultureInfo.GetCultureInfo("en-GB"), "{0:C0}", price.Value);
                    }

                    return Results.Text("OK");
                });
            });
        }

        private static JsonObject Expert(JsonNode expert) => expert == null ? null : new JsonObject
        {
            ["agentId"] = (int)expert["id"],
            ["forename"] = (string)expert["forename"],
            ["surname"] = (string)expert["surname"],
            ["phoneNumber"] = (string)expert["phone"],
            ["imageUrl"] = (string)expert["imageUrl"]
        };

        /// <summary>
        /// PropertyPreactiveResponseModel: the workflow step and dates of the property with its
        /// "preactive" data; the valuation visit is "bookExpertDaysAgo" days before today at 10:00.
        /// </summary>
        private static JsonObject Preactive(JsonObject user, JsonObject property)
        {
            var preactive = property["preactive"] ?? new JsonObject();
            var daysAgo = (int?)preactive["bookExpertDaysAgo"];
            return new JsonObject
            {
                ["id"] = (int)property["id"],
                ["address"] = (string)property["address"],
                ["expert"] = Expert(property["expert"]),
                ["valuationId"] = (int?)preactive["valuationId"],
                ["hasValuation"] = (bool?)preactive["hasValuation"] ?? false,
                ["bookExpertDate"] = daysAgo.HasValue ? VisitDate(daysAgo.Value) : null,
                ["bookingId"] = (int?)preactive["bookingId"],
                ["bookingIsConfirmed"] = (bool?)preactive["bookingIsConfirmed"] ?? false,
                ["publishDate"] = property["publishDate"]?.DeepClone(),
                ["lastActionCompleted"] = (string)property["lastActionCompleted"],
                ["toLet"] = (bool?)property["toLet"] ?? false,
                ["comingSoon"] = (bool?)property["comingSoon"] ?? false,
                ["propertiesCount"] = (user["properties"] as JsonArray)?.Count ?? 0,
                ["isDiy"] = (bool?)preactive["isDiy"] ?? false,
                ["hasOwnershipStatus"] = (bool?)preactive["hasOwnershipStatus"] ?? false,
                ["propertyTimeZone"] = (string)property["propertyTimeZone"]
            };
        }

        private static string VisitDate(int daysAgo) => AppointmentEndpoints.Text(DateTime.Today.AddDays(-daysAgo).AddHours(10));

        /// <summary>
        /// ValuationReportResponseModel: the "valuation" data of the property with the property's
        /// address, its owner and its expert.
        /// </summary>
        private static JsonObject ValuationReport(JsonObject user, JsonObject property)
        {
            var report = property["valuation"].DeepClone().AsObject();
            var expert = property["expert"];
            var details = user["details"];
            report["appointmentDate"] = VisitDate((int?)property["preactive"]?["bookExpertDaysAgo"] ?? 0);
            report["propertyId"] = (int)property["id"];
            report["address"] = (string)property["address"];
            report["line1"] = (string)property["addressLine1"];
            report["line2"] = (string)property["addressLine2"];
            report["town"] = (string)property["addressTown"];
            report["county"] = (string)property["addressCounty"];
            report["postcode"] = (string)property["addressPostcode"];
            report["country"] = (string)property["addressCountry"];
            report["ownerId"] = (int)details["id"];
            report["ownerName"] = $"{(string)details["forename"]} {(string)details["surname"]}";
            if (expert != null)
            {
                report["expertId"] = (int)expert["id"];
                report["expert"] = $"{(string)expert["forename"]} {(string)expert["surname"]}";
                report["expertPhoneNumber"] = (string)expert["phone"];
                report["expertImageUrl"] = (string)expert["imageUrl"];
            }

            return report;
        }
    }
}
