// Stands in for the company's servers: appointments (lists, details, accept, cancel, reschedule, attendance) and the diary (events, availability rules).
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
    /// A user's appointments are the "appointments" of their data-file entry, each as that user sees
    /// it: its status, its start ("daysFromNow" days after today at "time"), its property with owner
    /// and expert, its viewer and host, and who asked for it. Availability rules are the "rules" of
    /// the user's "diary".
    /// </summary>
    public static class AppointmentEndpoints
    {
        private const int PageSize = 10;
        private const int RescheduleDays = 14;
        private static readonly TimeZoneInfo London = TimeZoneInfo.FindSystemTimeZoneById("Europe/London");

        public static void Map(WebApplication app, BackendStore store)
        {
            PlaceRulesFromToday(store);

            // AppointmentsGraphQLService: the three tabs share one query, told apart by category.
            store.GraphQL["AppointmentsList"] = (user, variables) => List(user, variables?["appointmentsInput"]);
            store.GraphQL["AppointmentDetail"] = (user, variables) => new JsonObject
            {
                ["user"] = new JsonObject { ["appointment"] = Find(user, variables?["appointmentInput"]?["id"]) is JsonObject a ? Detail(a) : null }
            };
            store.GraphQL["ConfirmAppointment"] = (user, variables) => Change(store, user, variables?["confirmAppointmentInput"], "confirmAppointment", (a, input) =>
            {
                a["status"] = "CONFIRMED";
                a.Remove("rearrangedFrom");
            });
            store.GraphQL["CancelAppointment"] = (user, variables) => Change(store, user, variables?["cancelAppointmentInput"], "cancelAppointment", (a, input) =>
            {
                a["status"] = "CANCELLED";
                a["cancellation"] = new JsonObject { ["reason"] = input["reason"]?.DeepClone(), ["comments"] = input["comments"]?.DeepClone() };
            });
            store.GraphQL["RescheduleAppointment"] = (user, variables) => Change(store, user, variables?["rescheduleAppointmentInput"], "rescheduleAppointment", (a, input) =>
                Reschedule(store, user, a, DateTime.Parse((string)input["newDate"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)));

            // AppointmentDetailsViewModel's attended and not attended (IViewingService.MarkViewingAttendance).
            app.MapPost("/api/viewings/markattended", async (HttpRequest request) =>
            {
                var body = await BackendStore.ReadBody(request);
                return store.Authenticated(request, user =>
                {
                    lock (store)
                    {
                        if (!(Find(user, body?["bookingId"]) is JsonObject a))
                            return Results.NotFound();
                        a["status"] = (bool?)body["attended"] == true ? "ATTENDED" : "UNATTENDED";
                        return Results.Text(string.Empty);
                    }
                });
            });

            // RescheduleAppointmentViewModel (IViewingService.GetRescheduleViewingDateTimeOptions): the
            // appointment with the dates and times it may be moved to.
            app.MapGet("/scheduling/v2/event/{id:int}", (HttpRequest request, int id) =>
                store.Authenticated(request, user => Find(user, id) is JsonObject a
                    ? BackendStore.Json(EventOptions(store, user, a))
                    : Results.NotFound()));

            // The diary of the home page (IDiaryService, IValuationService) and of the availability
            // screens: the user's properties, the appointments in the dates asked for, the rules.
            app.MapGet("/scheduling/v2/diary", (HttpRequest request, string startDate, string endDate) =>
                store.Authenticated(request, user => BackendStore.Json(Diary(user, ParseDate(startDate), ParseDate(endDate)))));

            // AvailabilityDetailViewModel (IDiaryService.SetAvailabilityRule): an Id of 0 adds a rule,
            // another replaces that rule; answers the user's rules as they then stand.
            app.MapPost("/scheduling/v2/diaryavailabilityrule", async (HttpRequest request) =>
            {
                var body = await BackendStore.ReadBody(request);
                return store.Authenticated(request, user =>
                {
                    lock (store)
                    {
                        var rules = Rules(user);
                        var id = (int?)body?["Id"] ?? 0;
                        var index = id == 0 ? rules.Count : rules.Select(r => (int?)r["id"]).ToList().IndexOf(id);
                        if (index < 0)
                            return Results.NotFound();
                        var rule = Rule(user, body, id == 0 ? NextRuleId(store) : id);
                        if (index == rules.Count)
                            rules.Add(rule);
                        else
                            rules[index] = rule;
                        return BackendStore.Json(rules.DeepClone());
                    }
                });
            });

            // AvailabilityListViewModel and AvailabilityDiaryConflictsViewModel (IDiaryService.DeleteAvailabilityRule).
            app.MapDelete("/scheduling/v2/diaryavailabilityrule/{ruleId:int}", (HttpRequest request, int ruleId) =>
                store.Authenticated(request, user =>
                {
                    lock (store)
                    {
                        var rules = Rules(user);
                        var rule = rules.FirstOrDefault(r => (int?)r["id"] == ruleId);
                        if (rule == null)
                            return Results.NotFound();
                        rules.Remove(rule);
                        return Results.Text(string.Empty);
                    }
                }));
        }

        public static DateTime Start(JsonNode appointment)
        {
            return DateTime.Today.AddDays((int?)appointment["daysFromNow"] ?? 0)
                .Add(TimeSpan.Parse((string)appointment["time"] ?? "10:00", CultureInfo.InvariantCulture));
        }

        private static DateTime End(JsonNode appointment) => Start(appointment).AddMinutes((string)appointment["type"] == "Valuation" ? 60 : 30);

        /// <summary>
        /// A time of the user's day, without a zone, as the app's models read it.
        /// </summary>
        public static string Text(DateTime date) => date.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);

        /// <summary>
        /// The tab an appointment falls in: History once it is over, cancelled or its attendance
        /// recorded; Requests while it waits for this user's answer; Upcoming otherwise.
        /// </summary>
        public static string Category(JsonNode appointment)
        {
            var status = (string)appointment["status"];
            if (status == "CANCELLED" || status == "ATTENDED" || status == "UNATTENDED" || Start(appointment) < DateTime.Now)
                return "Archived";
            return status == "PENDINGCONFIRMATION" || status == "RESCHEDULEREQUESTED" ? "Requested" : "Upcoming";
        }

        private static IEnumerable<JsonObject> Appointments(JsonObject user)
            => (user["appointments"] as JsonArray ?? new JsonArray()).Select(a => a.AsObject());

        private static JsonObject Find(JsonObject user, JsonNode id) => Appointments(user).FirstOrDefault(a => (int?)a["id"] == (int?)id);

        private static JsonObject List(JsonObject user, JsonNode input)
        {
            var category = (string)input?["category"];
            var sorted = Appointments(user).Where(a => Category(a) == category).OrderBy(Start).ToList();
            if ((string)input?["sortDirection"] == "DESC")
                sorted.Reverse();

            // The cursor of an edge is its place in the list; the next page starts after it.
            var from = int.TryParse((string)input?["cursor"], out var cursor) ? cursor + 1 : 0;
            var page = sorted.Skip(from).Take(PageSize).Select((a, i) => (JsonNode)new JsonObject
            {
                ["cursor"] = (from + i).ToString(CultureInfo.InvariantCulture),
                ["node"] = ListNode(a)
            });
            return new JsonObject
            {
                ["user"] = new JsonObject
                {
                    ["appointments"] = new JsonObject
                    {
                        ["edges"] = new JsonArray(page.ToArray()),
                        ["pageInfo"] = new JsonObject { ["hasNextPage"] = from + PageSize < sorted.Count },
                        ["totalCount"] = sorted.Count
                    }
                }
            };
        }

        private static JsonObject Party(JsonNode person) => person == null ? null : new JsonObject
        {
            ["userId"] = person["userId"]?.DeepClone(),
            ["contact"] = new JsonObject { ["fullname"] = person["fullname"]?.DeepClone() }
        };

        private static JsonObject PartyWithPhones(JsonNode person)
        {
            var party = Party(person);
            if (party != null)
                party["phones"] = person["phone"] == null
                    ? new JsonArray()
                    : new JsonArray(new JsonObject { ["number"] = person["phone"].DeepClone(), ["primary"] = true });
            return party;
        }

        /// <summary>
        /// Who asked for the appointment and who answers it: a viewing is between viewer and host,
        /// a valuation between owner and expert.
        /// </summary>
        private static (JsonNode Requester, JsonNode Responder) Sides(JsonObject appointment)
        {
            var property = appointment["property"];
            var (first, second) = (string)appointment["type"] == "Valuation"
                ? (property?["owner"], property?["expert"])
                : (appointment["viewer"], appointment["host"]);
            return (int?)first?["userId"] == (int?)appointment["requesterId"] ? (first, second) : (second, first);
        }

        private static JsonNode Other(JsonObject user, JsonObject a)
        {
            var (requester, responder) = Sides(a);
            return (int?)requester?["userId"] == (int?)user["details"]?["id"] ? responder : requester;
        }

        private static JsonObject ListNode(JsonObject a)
        {
            var property = a["property"];
            var (requester, responder) = Sides(a);
            return new JsonObject
            {
                ["__typename"] = a["type"]?.DeepClone(),
                ["id"] = a["id"]?.DeepClone(),
                ["startTime"] = Text(Start(a)),
                ["status"] = a["status"]?.DeepClone(),
                ["property"] = new JsonObject
                {
                    ["id"] = property?["id"]?.DeepClone(),
                    ["expert"] = new JsonObject { ["userId"] = property?["expert"]?["userId"]?.DeepClone() },
                    ["address"] = new JsonObject { ["fullAddress"] = property?["address"]?.DeepClone() }
                },
                ["requester"] = Party(requester),
                ["responder"] = Party(responder)
            };
        }

        /// <summary>
        /// The app reads rearrangedDateFrom and feedbackId as plain values, so they are left out
        /// when the appointment has none.
        /// </summary>
        private static JsonObject Detail(JsonObject a)
        {
            var property = a["property"];
            var detail = new JsonObject
            {
                ["__typename"] = a["type"]?.DeepClone(),
                ["id"] = a["id"]?.DeepClone(),
                ["startTime"] = Text(Start(a)),
                ["endTime"] = Text(End(a)),
                ["status"] = a["status"]?.DeepClone(),
                ["property"] = new JsonObject
                {
                    ["id"] = property?["id"]?.DeepClone(),
                    ["primaryImageUrl"] = property?["primaryImageUrl"]?.DeepClone(),
                    ["expert"] = PartyWithPhones(property?["expert"]),
                    ["owner"] = Party(property?["owner"]),
                    ["address"] = new JsonObject
                    {
                        ["fullAddress"] = property?["address"]?.DeepClone(),
                        ["postcode"] = property?["postcode"]?.DeepClone(),
                        ["latitude"] = property?["latitude"]?.DeepClone(),
                        ["longitude"] = property?["longitude"]?.DeepClone()
                    },
                    ["lastActionCompleted"] = property?["lastActionCompleted"]?.DeepClone(),
                    ["toLet"] = property?["toLet"]?.DeepClone()
                },
                ["viewer"] = Party(a["viewer"]),
                ["host"] = PartyWithPhones(a["host"])
            };
            if (a["rearrangedFrom"] != null)
                detail["rearrangedDateFrom"] = a["rearrangedFrom"].DeepClone();
            if (a["feedbackId"] != null)
                detail["feedbackId"] = a["feedbackId"].DeepClone();
            return detail;
        }

        /// <summary>
        /// A mutation on one of the user's appointments, named by the input's id; an id the user
        /// doesn't have is answered as a GraphQL error.
        /// </summary>
        private static JsonNode Change(BackendStore store, JsonObject user, JsonNode input, string field, Action<JsonObject, JsonNode> change)
        {
            lock (store)
            {
                if (!(Find(user, input?["id"]) is JsonObject a))
                    return null;
                change(a, input);
                return new JsonObject { [field] = new JsonObject { ["id"] = a["id"].DeepClone() } };
            }
        }

        private static JsonObject[] Times(BackendStore store)
            => (store.Data["appointmentTimes"] as JsonArray ?? new JsonArray()).Select(t => t.AsObject()).ToArray();

        /// <summary>
        /// The times offered on a day: the data file's times of day, but for one the user already
        /// has another appointment at; a valuation is booked at instant times only.
        /// </summary>
        private static IEnumerable<(TimeSpan From, bool Instant)> FreeTimes(BackendStore store, JsonObject user, JsonObject appointment, DateTime day)
        {
            var taken = Appointments(user).Where(a => a != appointment && (string)a["status"] != "CANCELLED").Select(Start).ToHashSet();
            return Times(store)
                .Select(t => (From: TimeSpan.Parse((string)t["from"], CultureInfo.InvariantCulture), Instant: (bool?)t["instant"] == true))
                .Where(t => !taken.Contains(day.Add(t.From)) && (t.Instant || (string)appointment["type"] != "Valuation"));
        }

        private static JsonObject EventOptions(BackendStore store, JsonObject user, JsonObject a)
        {
            var property = a["property"];
            var other = Other(user, a);
            var dates = Enumerable.Range(1, RescheduleDays).Select(d =>
            {
                var day = DateTime.Today.AddDays(d);
                var times = FreeTimes(store, user, a, day).Select(t => (JsonNode)new JsonObject
                {
                    ["from"] = t.From.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture),
                    ["to"] = t.From.Add(End(a) - Start(a)).ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture),
                    ["instant"] = t.Instant,
                    ["available"] = true,
                    ["appointmentInvolvesUser"] = false
                }).ToArray();
                return (JsonNode)new JsonObject
                {
                    ["date"] = Text(day),
                    ["available"] = times.Length > 0,
                    ["instant"] = times.Any(t => (bool)t["instant"]),
                    ["times"] = new JsonArray(times),
                    ["events"] = new JsonArray()
                };
            });
            return new JsonObject
            {
                ["eventId"] = a["id"]?.DeepClone(),
                ["propertyId"] = property?["id"]?.DeepClone(),
                ["propertyTimeZone"] = "Europe/London",
                ["address"] = property?["address"]?.DeepClone(),
                ["eventStart"] = Text(Start(a)),
                ["eventEnd"] = Text(End(a)),
                ["isOwnProperty"] = (int?)property?["owner"]?["userId"] == (int?)user["details"]?["id"],
                ["eventWith"] = new JsonObject { ["id"] = other?["userId"]?.DeepClone(), ["forename"] = ((string)other?["fullname"])?.Split(' ')[0] },
                ["type"] = a["type"]?.DeepClone(),
                ["toLet"] = property?["toLet"]?.DeepClone(),
                ["dates"] = new JsonArray(dates.ToArray())
            };
        }

        /// <summary>
        /// The app sends the new time as UTC from London time. An instant time offered for that
        /// day books it at once; any other time is asked of the other party, who sees it as a
        /// reschedule request, with the time it was moved from.
        /// </summary>
        private static void Reschedule(BackendStore store, JsonObject user, JsonObject a, DateTime newDate)
        {
            var local = newDate.Kind == DateTimeKind.Utc ? TimeZoneInfo.ConvertTimeFromUtc(newDate, London) : newDate;
            var instant = FreeTimes(store, user, a, local.Date).Any(t => t.Instant && t.From == local.TimeOfDay);
            var from = Text(Start(a));
            a["daysFromNow"] = (local.Date - DateTime.Today).Days;
            a["time"] = local.ToString("HH:mm", CultureInfo.InvariantCulture);
            if (instant)
            {
                a["status"] = "CONFIRMED";
                a.Remove("rearrangedFrom");
            }
            else
            {
                a["status"] = "RESCHEDULEPENDINGCONFIRMATION";
                a["rearrangedFrom"] = from;
            }
        }

        private static DateTime? ParseDate(string text)
            => DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var date) ? date : (DateTime?)null;

        /// <summary>
        /// DiaryInfoResponseModel / DiaryResponseModel: the user's properties, their appointments
        /// that start between the dates (each end open when not given), and their rules.
        /// </summary>
        private static JsonObject Diary(JsonObject user, DateTime? from, DateTime? to)
        {
            var properties = (user["properties"] as JsonArray ?? new JsonArray()).Select(p => (JsonNode)new JsonObject
            {
                ["id"] = p["id"]?.DeepClone(),
                ["address"] = p["address"]?.DeepClone(),
                ["lastActionCompleted"] = p["lastActionCompleted"]?.DeepClone(),
                ["accompaniedViewings"] = (bool?)p["accompaniedViewing"] ?? false,
                ["toLet"] = (bool?)p["toLet"] ?? false,
                ["availableForOpenDay"] = !((bool?)p["accompaniedViewing"] ?? false)
            });
            var userId = (int?)user["details"]?["id"];
            var events = Appointments(user)
                .Where(a => (string)a["status"] != "CANCELLED" && (from == null || Start(a) >= from) && (to == null || Start(a) <= to))
                .OrderBy(Start)
                .Select(a =>
                {
                    var property = a["property"];
                    var (requester, responder) = Sides(a);
                    var other = Other(user, a);
                    var status = (string)a["status"];
                    return (JsonNode)new JsonObject
                    {
                        ["id"] = a["id"]?.DeepClone(),
                        ["propertyId"] = property?["id"]?.DeepClone(),
                        ["eventType"] = a["type"]?.DeepClone(),
                        ["eventStart"] = Text(Start(a)),
                        ["eventEnd"] = Text(End(a)),
                        ["appointmentMadeBy"] = requester?["userId"]?.DeepClone(),
                        ["appointmentMadeWith"] = responder?["userId"]?.DeepClone(),
                        ["appointmentConfirmed"] = status == "CONFIRMED",
                        ["address"] = property?["address"]?.DeepClone(),
                        ["userId"] = other?["userId"]?.DeepClone(),
                        ["forename"] = ((string)other?["fullname"])?.Split(' ')[0],
                        ["ownerUserId"] = property?["owner"]?["userId"]?.DeepClone(),
                        ["toLet"] = property?["toLet"]?.DeepClone(),
                        ["needsConfirming"] = Category(a) == "Requested",
                        ["isAppointmentMadeByUser"] = (int?)requester?["userId"] == userId,
                        ["isAppointmentMadeWithUser"] = (int?)responder?["userId"] == userId,
                        ["propertyTimeZone"] = "Europe/London"
                    };
                });
            return new JsonObject
            {
                ["properties"] = new JsonArray(properties.ToArray()),
                ["events"] = new JsonArray(events.ToArray()),
                ["rules"] = Rules(user).DeepClone(),
                ["isAvLpe"] = (bool?)user["diary"]?["isAvLpe"] ?? false
            };
        }

        private static JsonArray Rules(JsonObject user)
        {
            if (!(user["diary"] is JsonObject diary))
                user["diary"] = diary = new JsonObject();
            if (!(diary["rules"] is JsonArray rules))
                diary["rules"] = rules = new JsonArray();
            return rules;
        }

        private static int NextRuleId(BackendStore store)
            => 1 + store.Data["users"].AsArray().SelectMany(u => (u["diary"]?["rules"] as JsonArray ?? new JsonArray()).Select(r => (int?)r["id"] ?? 0)).DefaultIfEmpty(9000).Max();

        /// <summary>
        /// DiaryRule from DiaryRuleRequestModel: a one-off rule is its date alone; a repeated rule
        /// runs from FromDate to ToDate (open when null) on its Days. Dates are kept as days.
        /// </summary>
        private static JsonObject Rule(JsonObject user, JsonNode body, int id)
        {
            var oneOff = (body["OneOffDates"] as JsonArray)?.Select(d => ParseDay((string)d)).FirstOrDefault();
            var propertyId = (int?)body["PropertyId"];
            var property = propertyId == null ? null : HomeResponses.Property(user, propertyId.Value);
            return new JsonObject
            {
                ["id"] = id,
                ["eventType"] = body["EventType"]?.DeepClone(),
                ["days"] = oneOff != null ? new JsonArray() : body["Days"]?.DeepClone() ?? new JsonArray(),
                ["dateFrom"] = oneOff ?? ParseDay((string)body["FromDate"]),
                ["dateTo"] = oneOff ?? ParseDay((string)body["ToDate"]),
                ["slots"] = new JsonArray(body["Slots"]?.DeepClone()),
                ["propertyId"] = propertyId,
                ["address"] = property?["address"]?.DeepClone(),
                ["ruleTitle"] = body["RuleTitle"]?.DeepClone() ?? string.Empty
            };
        }

        private static string ParseDay(string text)
            => text == null ? null : Text(DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).Date);

        /// <summary>
        /// A data-file rule given as "daysFromNow" is a one-off on that day from today, so the file
        /// never goes stale.
        /// </summary>
        private static void PlaceRulesFromToday(BackendStore store)
        {
            lock (store)
            {
                foreach (var rule in store.Data["users"].AsArray().SelectMany(u => u["diary"]?["rules"] as JsonArray ?? new JsonArray()))
                {
                    if (rule["daysFromNow"] is JsonNode days)
                    {
                        rule["dateFrom"] = Text(DateTime.Today.AddDays((int)days));
                        rule["dateTo"] = Text(DateTime.Today.AddDays((int)days));
                        rule.AsObject().Remove("daysFromNow");
                    }
                }
            }
        }
    }
}
