/*
 * Checks developer credentials by fetching app configuration with background-task request options,
 * then sending a basic-auth GET to the HTTPS root of the configured UK domain. The result depends
 * on the response from that domain, and a failed configuration fetch surfaces as an exception
 * rather than as false.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using NLog;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.Common.Interfaces;
using Dranono.Mobile.Services.Common.Services.Interfaces;

namespace Dranono.Mobile.Services.Common.Services
{
    public class DeveloperModeAuthService : IDeveloperModeAuthService
    {
        private readonly IAppConfigurationService _configService;
        private readonly IEnvironmentSupportProvider _supportProivder;
        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();

        public DeveloperModeAuthService(IAppConfigurationService configService, IEnvironmentSupportProvider supportProvider)
        {
            _supportProivder = supportProvider;
            _configService = configService;
        }

        /// <summary>
        /// Returns true for any non-blank body and false for an unauthorized status; other HTTP
        /// error statuses throw.
        /// </summary>
        public async Task<bool> IsValidDeveloperPassword(string username, string password)
        {
            //fetch config from background task that will have timeouts on requests
            //trigger new auth request with username and password
            var configApiResponse =
                await _configService.FetchConfiguration(AppConfigurationServiceOptionsHelper.BackgroundTaskJson);

            // Both a success status and deserialized content are required. Otherwise the failure
            // is logged and thrown as InvalidOperationException, whose inner exception is whatever
            // FailedException returned, which may be null.
            if (configApiResponse.IsSuccessStatusCode && configApiResponse.Content != null)
            {
                // Only the bare domain is used, so the request goes to the site root with no path.
                var configUri = "https://" + configApiResponse.Content.UKDomain;

                var response = await GetHttpString(configUri, username, password);

                return !string.IsNullOrWhiteSpace(response);
            }

            var exception = configApiResponse.FailedException();

            if (exception != null) logger.Error(exception, "Error: ");

            throw new InvalidOperationException("Could not fetch config", exception);
        }

        private async Task<string> GetHttpString(string url, string username, string password)
        {
            // A new HttpClient is created and disposed for each check, and it carries the basic
            // auth header built by the support provider.
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = _supportProivder.GetBasicAuthHeader(username, password);
                using (var httpResponse = await client.GetAsync(url))
                {
                    // A 401 returns null, which the caller turns into false. Any other non-success
                    // status makes EnsureSuccessStatusCode throw HttpRequestException.
                    if (httpResponse.StatusCode == HttpStatusCode.Unauthorized) return null;
                    httpResponse.EnsureSuccessStatusCode();
                    var response = await httpResponse.Content.ReadAsStringAsync();
                    return response;
                }
            }
        }
    }
}
