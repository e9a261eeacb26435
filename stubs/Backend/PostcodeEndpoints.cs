// Stands in for the company's servers: the postcode look-up, from the postcodes of the data file.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Dranono.Backend
{
    public static class PostcodeEndpoints
    {
        public static void Map(WebApplication app, BackendStore store)
        {
            // IPostcodeService.Search (address search and look-up, a valuation's diary trial): a
            // postcode the file doesn't hold is answered with a message, which the app reads as no
            // results.
            app.MapGet("/api/postcode/{postcode}", (string postcode) =>
            {
                var found = (store.Data["postcodes"] as JsonArray ?? new JsonArray())
                    .FirstOrDefault(p => Normalise((string)p["postcode"]) == Normalise(postcode));
                return BackendStore.Json(found?.DeepClone()
                    ?? new JsonObject { ["postcode"] = postcode, ["statusCode"] = 404, ["message"] = "No addresses were found for this postcode." });
            });
        }

        private static string Normalise(string postcode) => new string((postcode ?? string.Empty).Where(c => !char.IsWhiteSpace(c)).ToArray()).ToUpperInvariant();
    }
}
