// Stands in for the company's servers: the users of the data file and the sessions their log-ins open.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

namespace Dranono.Backend
{
    /// <summary>
    /// Reads the data file once. A session token carries its user and end, signed with a key drawn
    /// from the data file, so a restarted server still knows the sessions it opened (the app keeps
    /// its cookie between starts); log-outs are kept in memory.
    /// </summary>
    public class BackendStore
    {
        private readonly JsonObject _data;
        private readonly IConfiguration _settings;
        private readonly byte[] _sessionKey;
        private readonly ConcurrentDictionary<string, bool> _closed = new ConcurrentDictionary<string, bool>();

        /// <summary>
        /// The data file as read; what a call changes is kept here, in memory, so that the next
        /// read shows it. A request that changes it holds the lock of the store meanwhile.
        /// </summary>
        public JsonObject Data => _data;

        /// <summary>
        /// The operations of the /graphql endpoint by name, each answering for the user of the
        /// session with the request's variables; each area of the server adds its own.
        /// </summary>
        public Dictionary<string, Func<JsonObject, JsonNode, JsonNode>> GraphQL { get; } = new Dictionary<string, Func<JsonObject, JsonNode, JsonNode>>();

        public BackendStore(IConfiguration settings)
        {
            _settings = settings;
            // A relative path is taken from the program's folder, where the shipped file is.
            var path = Path.Combine(AppContext.BaseDirectory, settings["DataFile"] ?? "backend-data.json");
            var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            var text = File.ReadAllText(path);
            _sessionKey = SHA256.HashData(Encoding.UTF8.GetBytes(text));
            _data = JsonNode.Parse(text, null, options).AsObject();
        }

        /// <summary>
        /// How long the .PB cookie says it lasts; the session lasts SessionLifetimeMinutes, which
        /// defaults to the same.
        /// </summary>
        private double CookieMinutes => _settings.GetValue("CookieLifetimeMinutes", 60.0);

        private double SessionMinutes => _settings.GetValue("SessionLifetimeMinutes", CookieMinutes);

        /// <summary>
        /// The config object of the data file with each ConfigOverrides key laid over it; a key
        /// that holds a bool in the file stays a bool.
        /// </summary>
        public JsonObject AppConfig()
        {
            var config = _data["config"].DeepClone().AsObject();
            foreach (var item in _settings.GetSection("ConfigOverrides").GetChildren())
            {
                var key = config.Select(p => p.Key).FirstOrDefault(k => string.Equals(k, item.Key, StringComparison.OrdinalIgnoreCase)) ?? item.Key;
                var kind = config[key]?.GetValueKind();
                config[key] = (kind == JsonValueKind.True || kind == JsonValueKind.False) && bool.TryParse(item.Value, out var flag)
                    ? JsonValue.Create(flag)
                    : JsonValue.Create(item.Value);
            }

            return config;
        }

        public JsonObject FindUser(string email)
        {
            return _data["users"].AsArray().Select(u => u.AsObject())
                .FirstOrDefault(u => string.Equals((string)u["email"], email, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The SHA-256 of the UTF-8 text as hyphen-joined upper-case hex pairs, as the app's
        /// StringHelpers.ComputeHash gives it.
        /// </summary>
        public static string ComputeHash(string input)
        {
            return BitConverter.ToString(SHA256.HashData(Encoding.UTF8.GetBytes(input)));
        }

        /// <summary>
        /// "{e-mail in hex}.{end in UTC ticks}.{signature}": hex and dots only, so no ".PB" inside.
        /// </summary>
        public string OpenSession(JsonObject user)
        {
            var claim = Convert.ToHexString(Encoding.UTF8.GetBytes((string)user["email"])) + "." + DateTime.UtcNow.AddMinutes(SessionMinutes).Ticks;
            return claim + "." + Sign(claim);
        }

        private string Sign(string claim) => Convert.ToHexString(HMACSHA256.HashData(_sessionKey, Encoding.UTF8.GetBytes(claim)));

        /// <summary>
        /// The user of the first live session named by a .PB cookie of the request, or null.
        /// </summary>
        public JsonObject UserOf(HttpRequest request)
        {
            foreach (var token in SessionTokens(request))
            {
                var parts = token.Split('.');
                if (parts.Length == 3 && parts[2] == Sign(parts[0] + "." + parts[1]) && !_closed.ContainsKey(token)
                    && long.Parse(parts[1], CultureInfo.InvariantCulture) > DateTime.UtcNow.Ticks)
                    return FindUser(Encoding.UTF8.GetString(Convert.FromHexString(parts[0])));
            }

            return null;
        }

        /// <summary>
        /// Answers 401 when no .PB cookie of the request names a live session: the app's retry
        /// policy then logs in again with the stored credentials and sends the request once more.
        /// </summary>
        public IResult Authenticated(HttpRequest request, Func<JsonObject, IResult> respond)
        {
            var user = UserOf(request);
            return user == null ? Results.Unauthorized() : respond(user);
        }

        public static IResult Json(JsonNode body) => Results.Text(body.ToJsonString(), "application/json");

        /// <summary>
        /// The app's JSON body; its names are matched without regard to case, as the request
        /// models without JsonProperty names go out as they are written.
        /// </summary>
        public static async Task<JsonNode> ReadBody(HttpRequest request)
        {
            var text = await new StreamReader(request.Body).ReadToEndAsync();
            try
            {
                return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text, new JsonNodeOptions { PropertyNameCaseInsensitive = true });
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public void Close(HttpRequest request)
        {
            foreach (var token in SessionTokens(request))
                _closed[token] = true;
        }

        /// <summary>
        /// The app builds its own Cookie header ("{environment data}; .PB={value}"), so it is split
        /// by hand rather than trusted to the framework's parser.
        /// </summary>
        private static IEnumerable<string> SessionTokens(HttpRequest request)
        {
            return request.Headers.Cookie
                .SelectMany(h => (h ?? string.Empty).Split(';'))
                .Select(p => p.Trim())
                .Where(p => p.StartsWith(".PB=", StringComparison.Ordinal))
                .Select(p => p.Substring(4))
                .ToList();
        }

        /// <summary>
        /// .PB and .HashPB end with ';' and carry an RFC 1123 expires date, as
        /// UserSessionController.ExtractAuthCookie reads them; .SessionExpire holds the expiry
        /// URL-encoded, for UpdateSessionExpiryFromHeaders.
        /// </summary>
        public void WriteSessionCookies(HttpResponse response, string token)
        {
            var expiresUtc = DateTime.UtcNow.AddMinutes(CookieMinutes);
            var expires = expiresUtc.ToString("R", CultureInfo.InvariantCulture);
            var sessionExpire = Uri.EscapeDataString(expiresUtc.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture));
            response.Headers.Append("Set-Cookie", $".PB={token}; expires={expires}; path=/; HttpOnly");
            response.Headers.Append("Set-Cookie", $".HashPB={Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(token)))}; expires={expires}; path=/; HttpOnly");
            response.Headers.Append("Set-Cookie", $".SessionExpire={sessionExpire}; expires={expires}; path=/");
        }
    }
}
