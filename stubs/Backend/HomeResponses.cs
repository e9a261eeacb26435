// Stands in for the company's servers: the bodies of the home-page calls, built from one user's data.
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace Dranono.Backend
{
    /// <summary>
    /// Each body has the JSON names of the app's response type for that call.
    /// </summary>
    public static class HomeResponses
    {
        /// <summary>
        /// Keys of a data-file property that only this server reads; the dashboard leaves them out.
        /// </summary>
        private static readonly string[] ServerOnlyPropertyKeys = { "report", "advertPerformance", "accompaniedViewing", "expert", "preactive", "valuation" };

        private static JsonNode[] Items(JsonObject user, string key)
        {
            return (user[key] as JsonArray)?.Select(x => x).ToArray() ?? Array.Empty<JsonNode>();
        }

        private static JsonNode Copy(JsonNode node) => node?.DeepClone();

        /// <summary>
        /// LoggedInUserResponseModel of getuserdetails.
        /// </summary>
        public static JsonObject UserDetails(JsonObject user)
        {
            var details = user["details"].DeepClone().AsObject();
            details["email"] = Copy(user["email"]);
            return details;
        }

        /// <summary>
        /// CustomerProfileResponseModel of api/Customer/GetProfile (TryCachedLogin, the account page); until
        /// the user saves other numbers, the mobile number is the main one.
        /// </summary>
        public static JsonObject CustomerProfile(JsonObject user)
        {
            var details = user["details"];
            return new JsonObject
            {
                ["userDetails"] = new JsonObject
                {
                    ["id"] = Copy(details["id"]),
                    ["title"] = Copy(details["title"]),
                    ["forename"] = Copy(details["forename"]),
                    ["middlename"] = Copy(details["middlename"]),
                    ["surname"] = Copy(details["surname"]),
                    ["email"] = Copy(user["email"]),
                    ["dateOfBirth"] = Copy(user["dateOfBirth"]),
                    ["phoneHome"] = Copy(details["phoneHome"]),
                    ["phoneMobile"] = details.AsObject().ContainsKey("phoneMobile") ? Copy(details["phoneMobile"]) : Copy(details["phone"]),
                    ["phoneOther"] = Copy(details["phoneOther"]),
                    ["primaryContactNumber"] = Copy(details["primaryContactNumber"]) ?? "Mobile",
                    ["timeZone"] = Copy(details["profileTimeZone"]) ?? "Europe/London",
                    ["active"] = true
                },
                ["homeAddress"] = Copy(user["homeAddress"]),
                ["canUpdateCustomerDetails"] = true
            };
        }

        /// <summary>
        /// DashboardResponseModel of property-api v1/dashboard.
        /// </summary>
        public static JsonObject Dashboard(JsonObject user)
        {
            var properties = Items(user, "properties").Select(p =>
            {
                var copy = p.DeepClone().AsObject();
                foreach (var key in ServerOnlyPropertyKeys)
                    copy.Remove(key);
                return (JsonNode)copy;
            });
            return new JsonObject { ["properties"] = new JsonArray(properties.ToArray()) };
        }

        public static JsonObject Property(JsonObject user, int propertyId)
        {
            return Items(user, "properties").Select(p => p.AsObject()).FirstOrDefault(p => (int?)p["id"] == propertyId);
        }

        /// <summary>
        /// AdvertPerformanceResponseModel for the days from "from" to "to": the property's daily
        /// figures run up to yesterday, the last one being yesterday's. Each date is at midnight
        /// without a zone, as the graph matches them exactly; earlier and later data are the
        /// figures before and after the period asked for.
        /// </summary>
        public static JsonObject AdvertPerformance(JsonObject property, string from, string to)
        {
            var yesterday = DateTime.Today.AddDays(-1);
            if (!DateTime.TryParse(from, CultureInfo.InvariantCulture, DateTimeStyles.None, out var fromDate))
                fromDate = yesterday.AddDays(-6);
            if (!DateTime.TryParse(to, CultureInfo.InvariantCulture, DateTimeStyles.None, out var toDate))
                toDate = fromDate.AddDays(6);

            var days = (property["advertPerformance"] as JsonArray)?.ToArray() ?? Array.Empty<JsonNode>();
            var firstDay = yesterday.AddDays(1 - days.Length);
            var dates = days.Select((day, index) => (Day: firstDay.AddDays(index), Figures: day))
                .Where(d => d.Day >= fromDate.Date && d.Day <= toDate.Date)
                .Select(d => (JsonNode)new JsonObject
                {
                    ["date"] = AppointmentEndpoints.Text(d.Day),
                    ["searches"] = Copy(d.Figures["searches"]),
                    ["views"] = Copy(d.Figures["views"]),
                    ["viewings"] = Copy(d.Figures["viewings"])
                });
            return new JsonObject
            {
                ["earlierDataAvailable"] = days.Length > 0 && firstDay < fromDate.Date,
                ["laterDataAvailable"] = days.Length > 0 && toDate.Date < yesterday,
                ["dates"] = new JsonArray(dates.ToArray())
            };
        }

        private static bool IsRequested(JsonNode appointment) => AppointmentEndpoints.Category(appointment) == "Requested";

        private static bool IsUpcoming(JsonNode appointment) => AppointmentEndpoints.Category(appointment) == "Upcoming";

        /// <summary>
        /// HomeStartupResponse.Data of HomeStartupData.graphql.
        /// </summary>
        public static JsonObject HomeStartupData(JsonObject user)
        {
            var appointments = Items(user, "appointments");
            var nodes = Items(user, "properties").Select(p => (JsonNode)new JsonObject
            {
                ["id"] = Copy(p["id"]),
                ["lastActionCompleted"] = Copy(p["lastActionCompleted"])
            });
            return new JsonObject
            {
                ["user"] = new JsonObject
                {
                    ["upcomingAppointments"] = new JsonObject { ["totalCount"] = appointments.Count(IsUpcoming) },
                    ["requestedAppointments"] = new JsonObject { ["totalCount"] = appointments.Count(IsRequested) },
                    ["properties"] = new JsonObject { ["nodes"] = new JsonArray(nodes.ToArray()) }
                }
            };
        }

        /// <summary>
        /// HomeHeaderResponse.Data of HomeHeaderData.graphql.
        /// </summary>
        public static JsonObject HomeHeaderData(JsonObject user)
        {
            var details = user["details"];
            var appointments = Items(user, "appointments");
            var nodes = Items(user, "properties").Select(p => (JsonNode)new JsonObject
            {
                ["accompaniedViewing"] = (bool?)p["accompaniedViewing"] ?? false,
                ["lastActionCompleted"] = Copy(p["lastActionCompleted"])
            });
            return new JsonObject
            {
                ["user"] = new JsonObject
                {
                    ["contact"] = new JsonObject
                    {
                        ["forename"] = Copy(details["forename"]),
                        ["fullname"] = $"{(string)details["forename"]} {(string)details["surname"]}"
                    },
                    ["upcomingAppointments"] = Edges(appointments.Where(IsUpcoming)),
                    ["requestedAppointments"] = Edges(appointments.Where(IsRequested)),
                    ["properties"] = new JsonObject { ["nodes"] = new JsonArray(nodes.ToArray()) }
                }
            };
        }

        /// <summary>
        /// An appointment's start is "daysFromNow" days after today at "time" (AppointmentEndpoints.Start),
        /// so the data file never goes stale.
        /// </summary>
        private static JsonObject Edges(System.Collections.Generic.IEnumerable<JsonNode> appointments)
        {
            var edges = appointments.Select(a => (JsonNode)new JsonObject
            {
                ["node"] = new JsonObject
                {
                    ["__typename"] = Copy(a["type"]),
                    ["id"] = Copy(a["id"]),
                    ["startTime"] = AppointmentEndpoints.Text(AppointmentEndpoints.Start(a)),
                    ["status"] = Copy(a["status"]),
                    ["property"] = new JsonObject { ["address"] = new JsonObject { ["fullAddress"] = Copy(a["property"]?["address"]) } }
                }
            });
            return new JsonObject { ["edges"] = new JsonArray(edges.ToArray()) };
        }
    }
}
