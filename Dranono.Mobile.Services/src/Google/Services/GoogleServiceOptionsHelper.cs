/*
 * Holds the Google Maps API host and serialises HttpServiceOptions for an external client based at
 * that host, flagged as user-initialised.
 */
using Dranono.Mobile.Services.Common.Http.Options;

namespace Dranono.Mobile.Services.Google.Services
{
    public static class GoogleServiceOptionsHelper
    {
        public const string Domain = "maps.googleapis.com";
            
        /// <summary>
        /// Built and serialised anew on each read.
        /// </summary>
        public static string UserTaskJson =>
            new HttpServiceOptions
            {
                ClientType = HttpClientType.ExternalClient,
                BaseUrl = $"https://{Domain}",
                RequestTaskType = HttpRequestTaskType.UserInitialised
            }.ToJson();
    }
}
