// Stands in for the company's servers: the endpoints of start-up, log in, the home page and log out; the *Endpoints files add those of each other area.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Dranono.Backend;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

// The console host rewrites every request of the app to this server and keeps path and query, so
// routes go by path only. The content root is the program's folder, so appsettings.json and the
// data file are found wherever it is started from.
var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
// ASPNETCORE_URLS would otherwise lose to the "Urls" of appsettings.json; --urls still wins.
builder.Configuration.AddEnvironmentVariables("ASPNETCORE_");
builder.Configuration.AddCommandLine(args);
var app = builder.Build();

var urls = app.Configuration["urls"] ?? string.Empty;
if (urls.Split(';', StringSplitOptions.RemoveEmptyEntries).Any(u => !Uri.TryCreate(u, UriKind.Absolute, out var uri) || !uri.IsLoopback))
{
    Console.Error.WriteLine($"Dranono.Backend listens on loopback addresses only, not '{urls}'.");
    return 1;
}

var store = new BackendStore(app.Configuration);

// CoreInitializer and DeveloperModeAuthService (IAppConfigurationService).
app.MapGet("/api/config", () => BackendStore.Json(store.AppConfig()));

// LoginServiceController.DoLogin (ILoginService.Login): a 400 whose body holds "ValidationError" is
// an unrecognised account, for which the login screen shows "Username or password is invalid".
app.MapPost("/api/login", async (HttpContext context) =>
{
    var form = context.Request.HasFormContentType ? await context.Request.ReadFormAsync() : null;
    string username = form?["username"], password = form?["password"], token = form?["token"];
    var user = string.IsNullOrEmpty(username) ? null : store.FindUser(username);

    if (user == null || (string)user["password"] != password
        || !string.Equals(token, BackendStore.ComputeHash(username + password), StringComparison.OrdinalIgnoreCase))
        return Results.Text("{\"Type\":\"ValidationError\",\"Message\":\"The username or password is incorrect.\"}", "application/json", statusCode: 400);

    if ((bool?)user["emailValidated"] == false)
        return Results.Text("{\"Message\":\"Your email address must be validated before you can login.\"}", "application/json", statusCode: 400);

    store.WriteSessionCookies(context.Response, store.OpenSession(user));
    return BackendStore.Json(new JsonObject { ["Url"] = "/", ["FormToken"] = null });
});

// UserSessionController.RefreshUserSession: a new session for the same user.
app.MapPost("/api/authsession/refreshsession", (HttpContext context) =>
{
    var user = store.UserOf(context.Request);
    if (user == null)
        return Results.Unauthorized();

    store.WriteSessionCookies(context.Response, store.OpenSession(user));
    return Results.Text("OK");
});

// UserService.Logout (LoginServiceController.LogOff): ends the session; answers 200 either way.
app.MapPost("/Account/LogOff", (HttpRequest request) =>
{
    store.Close(request);
    return Results.Text("OK");
});

// LoginViewModel (ILoginService.GetLoggedInUser).
app.MapGet("/users-api/v1/user/getuserdetails", (HttpRequest request) =>
    store.Authenticated(request, user => BackendStore.Json(HomeResponses.UserDetails(user))));

// UserService.TryCachedLogin (IProfileService.GetCustomerProfile).
app.MapGet("/api/Customer/GetProfile", (HttpRequest request) =>
    store.Authenticated(request, user => BackendStore.Json(HomeResponses.CustomerProfile(user))));

// HomeViewModel after a cached login (IPrivacyConsentService.HasUserSetMarkingConsents).
app.MapGet("/api/v1/MarketingPreferences/UserHasSet", (HttpRequest request) =>
    store.Authenticated(request, user => BackendStore.Json(JsonValue.Create((bool?)user["marketingConsentsSet"] ?? true))));

// The GraphQL services: the query file is told by its operation name; there is no GraphQL engine.
store.GraphQL["HomeStartupData"] = (user, _) => HomeResponses.HomeStartupData(user);
store.GraphQL["HomeHeaderData"] = (user, _) => HomeResponses.HomeHeaderData(user);
app.MapPost("/graphql", async (HttpRequest request) =>
{
    var user = store.UserOf(request);
    if (user == null)
        return Results.Unauthorized();

    var body = await BackendStore.ReadBody(request);
    var query = (string)body?["query"] ?? string.Empty;
    var operation = Regex.Match(query, @"\b(?:query|mutation)\s+(\w+)").Groups[1].Value;
    var data = store.GraphQL.TryGetValue(operation, out var answer) ? answer(user, body?["variables"]) : null;
    return data != null
        ? BackendStore.Json(new JsonObject { ["data"] = data })
        : BackendStore.Json(new JsonObject { ["data"] = null, ["errors"] = new JsonArray(new JsonObject { ["message"] = $"Operation '{operation}' is not served here." }) });
});


// PerformanceReportViewModel, the seller's home (IPropertyService.GetProperties, IReportService).
app.MapGet("/property-api/v1/dashboard", (HttpRequest request) =>
    store.Authenticated(request, user => BackendStore.Json(HomeResponses.Dashboard(user))));

app.MapGet("/property-api/v1/performancereport/getadvertperformance", (HttpRequest request, int propertyId, string from, string to) =>
    store.Authenticated(request, user => HomeResponses.Property(user, propertyId) is JsonObject property
        ? BackendStore.Json(HomeResponses.AdvertPerformance(property, from, to))
        : Results.NotFound()));

app.MapGet("/property-api/v1/performancereport/{propertyId:int}", (HttpRequest request, int propertyId) =>
    store.Authenticated(request, user => HomeResponses.Property(user, propertyId)?["report"] is JsonNode report
        ? BackendStore.Json(report.DeepClone())
        : Results.NotFound()));

// PushNotificationsRegistrationManager on log in and log out, when the platform has a push token.
app.MapPost("/api/v1/registrations/add", (HttpRequest request) => store.Authenticated(request, _ => Results.Text(string.Empty)));
app.MapDelete("/api/v1/registrations/remove", (HttpRequest request) => store.Authenticated(request, _ => Results.Text(string.Empty)));

PostcodeEndpoints.Map(app, store);
AccountEndpoints.Map(app, store);
PropertyEndpoints.Map(app, store);
OfferEndpoints.Map(app, store);
MessagingEndpoints.Map(app, store);
SearchEndpoints.Map(app, store);
AppointmentEndpoints.Map(app, store);
DeveloperEndpoints.Map(app, store);

await app.RunAsync();
return 0;
