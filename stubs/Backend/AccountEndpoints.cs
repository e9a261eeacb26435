// Stands in for the company's servers: the account (profile update, marketing preferences, deletion request), contact-us call-backs, registration and forgotten password.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Dranono.Backend
{
    public static class AccountEndpoints
    {
        public static void Map(WebApplication app, BackendStore store)
        {
            // EditPersonalDetailsViewModel (IProfileService.UpdateCustomerProfile): the profile that
            // GetProfile gives is built from these keys of the user.
            app.MapPost("/api/Customer/UpdateProfile", async (HttpRequest request) =>
            {
                var body = await BackendStore.ReadBody(request);
                return store.Authenticated(request, user =>
                {
                    if (body?["customerDetails"] is not JsonObject customer || body["homeAddress"] is not JsonObject address)
                        return Results.BadRequest();

                    lock (store)
                    {
                        var details = user["details"].AsObject();
                        foreach (var key in new[] { "title", "forename", "middlename", "surname", "phoneHome", "phoneMobile", "phoneOther", "primaryContactNumber" })
                            details[key] = customer[key]?.DeepClone();
                        if (customer["dateOfBirth"] != null)
                            user["dateOfBirth"] = customer["dateOfBirth"].DeepClone();
                        user["homeAddress"] = address.DeepClone();
                    }

                    return Results.Text("OK");
                });
            });

            // AccountPrivacyViewModel (IMarketingPreferencesService): the records of the data file
            // until the user changes one; only the user's own public id is answered.
            app.MapGet("/salesforce-broker-api/v1/marketingpreferences/{publicUserId}", (HttpRequest request, string publicUserId) =>
                store.Authenticated(request, user => !string.Equals((string)user["details"]["publicUserId"], publicUserId, StringComparison.OrdinalIgnoreCase)
                    ? Results.NotFound()
                    : BackendStore.Json(new JsonArray(new JsonObject
                    {
                        ["salesforceCustomerId"] = $"SF{(int)user["details"]["id"]}",
                        ["postOptOut"] = false,
                        ["phoneOptOut"] = false,
                        ["smsOptOut"] = false,
                        ["emailOptOut"] = false,
                        ["customerPreference"] = new JsonObject { ["records"] = MarketingRecords(store, user).DeepClone() }
                    }))));

            app.MapPut("/salesforce-broker-api/v1/marketingpreferences", async (HttpRequest request) =>
            {
                var body = await BackendStore.ReadBody(request);
                return store.Authenticated(request, user =>
                {
                    if (!string.Equals((string)body?["publicUserId"], (string)user["details"]["publicUserId"], StringComparison.OrdinalIgnoreCase))
                        return Results.NotFound();

                    lock (store)
                    {
                        var records = MarketingRecords(store, user);
                        foreach (var change in body["updatedCustomerPreferenceRecords"] as JsonArray ?? new JsonArray())
                        {
                            var record = records.FirstOrDefault(r => (string)r["code"] == (string)change?["code"]);
                            if (record == null)
                                return Results.BadRequest();
                            record["status"] = (string)change["status"];
                        }
                    }

                    return Results.Text("OK");
                });
            });

            // RequestAccountDeletionViewModel (IAccountService.RequestAccountDeletion): the request
            // is kept; the account itself stays until someone acts on it.
            app.MapPost("/account-api/v1/user/requestaccountdeletion", async (HttpRequest request) =>
            {
                var body = await BackendStore.ReadBody(request);
                return store.Authenticated(request, user =>
                {
                    Record(store, "deletionRequests", new JsonObject
                    {
                        ["email"] = (string)user["email"],
                        ["reasonNumber"] = body?["reasonNumber"]?.DeepClone(),
                        ["reasonText"] = body?["reasonText"]?.DeepClone()
                    });
                    return Results.Text("OK");
                });
            });

            // ContactUsViewModel (ICallbackService.Request): logged in or out.
            app.MapPost("/api/contactUs/PostContactRequest", async (HttpRequest request) =>
            {
                var body = await BackendStore.ReadBody(request);
                if (body == null)
                    return Results.BadRequest();
                Record(store, "callbackRequests", body);
                return Results.Text("OK");
            });

            // ForgottenPasswordViewModel (IProfileService.SendPasswordReset): the same answer for
            // any address, as the confirmation page does not say whether it is registered.
            app.MapPost("/account-api/v1/user/SendPasswordReset", async (HttpRequest request) =>
            {
                var email = (string)(await BackendStore.ReadBody(request))?["email"];
                if (string.IsNullOrWhiteSpace(email))
                    return Results.BadRequest();
                Record(store, "passwordResetRequests", new JsonObject { ["email"] = email, ["registered"] = store.FindUser(email) != null });
                return Results.Text("OK");
            });

            // RegistrationViewModel (ILoginService.IsEmailTaken).
            app.MapGet("/account-api/v1/user/isusernametaken", (string email) => BackendStore.Json(JsonValue.Create(store.FindUser(email) != null)));

            // RegistrationManualAddressViewModel (IRegistrationService.Register): the new user can
            // log in at once; the answer is the new user's id.
            app.MapPost("/PublicApi/Registration/CreateUser", async (HttpRequest request) =>
            {
                var body = await BackendStore.ReadBody(request);
                var email = (string)body?["user"]?["email"];
                if (string.IsNullOrWhiteSpace(email) || string.IsNullOrEmpty((string)body["user"]["password"]))
                    return Results.BadRequest();

                lock (store)
                {
                    if (store.FindUser(email) != null)
                        return Results.Conflict();
                    var user = NewUser(store, body);
                    store.Data["users"].AsArray().Add(user);
                    return Results.Text(((int)user["details"]["id"]).ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            });
        }

        private static JsonObject NewUser(BackendStore store, JsonNode body)
        {
            var newUser = body["user"];
            var address = body["address"];
            var contact = body["contact"];
            var id = store.Data["users"].AsArray().Max(u => (int?)u["details"]?["id"] ?? 0) + 1;
            // ContactNumberType goes out as its number.
            var primary = contact?["primaryContactNumber"]?.ToString() switch { "2" or "Mobile" => "Mobile", "3" or "Other" => "Other", _ => "Home" };
            return new JsonObject
            {
                ["email"] = (string)newUser["email"],
                ["password"] = (string)newUser["password"],
                ["emailValidated"] = true,
                ["dateOfBirth"] = null,
                ["homeAddress"] = new JsonObject
                {
                    ["nameNumber"] = address?["line1"]?.DeepClone(),
                    ["street"] = address?["line2"]?.DeepClone(),
                    ["town"] = address?["town"]?.DeepClone(),
                    ["county"] = address?["county"]?.DeepClone(),
                    ["postcode"] = address?["postcode"]?.DeepClone(),
                    ["country"] = address?["country"]?.DeepClone()
                },
                ["details"] = new JsonObject
                {
                    ["id"] = id,
                    ["publicUserId"] = newUser["publicUserId"]?.DeepClone() ?? Guid.NewGuid().ToString(),
                    ["title"] = newUser["title"]?.DeepClone(),
                    ["forename"] = newUser["forename"]?.DeepClone(),
                    ["surname"] = newUser["lastname"]?.DeepClone(),
                    ["phone"] = contact?["telephone"]?.DeepClone(),
                    ["phoneHome"] = primary == "Home" ? contact["telephone"]?.DeepClone() : null,
                    ["phoneMobile"] = primary == "Mobile" ? contact["telephone"]?.DeepClone() : null,
                    ["phoneOther"] = primary == "Other" ? contact["telephone"]?.DeepClone() : null,
                    ["primaryContactNumber"] = primary,
                    ["profileTimeZone"] = address?["timeZone"]?.DeepClone() ?? "Europe/London",
                    ["propertyCount"] = 0,
                    ["hasInstructed"] = false,
                    ["hasMortgages"] = false,
                    ["isAgent"] = false,
                    ["isAvAgent"] = false,
                    ["isBuyer"] = (string)newUser["type"] == "Buyer",
                    ["isBuyerAgent"] = false,
                    ["isLoggedInUserCpe"] = false
                },
                ["properties"] = new JsonArray(),
                ["appointments"] = new JsonArray()
            };
        }

        /// <summary>
        /// The user's own records, copied from the data file's on first use.
        /// </summary>
        private static JsonArray MarketingRecords(BackendStore store, JsonObject user)
        {
            lock (store)
            {
                if (user["marketingPreferences"] is not JsonArray records)
                    user["marketingPreferences"] = records = store.Data["marketingPreferences"].DeepClone().AsArray();
                return records;
            }
        }

        private static void Record(BackendStore store, string key, JsonNode entry)
        {
            lock (store)
            {
                var copy = entry.DeepClone().AsObject();
                copy["receivedAt"] = DateTime.UtcNow.ToString("o");
                (store.Data[key] ??= new JsonArray()).AsArray().Add(copy);
            }
        }
    }
}
