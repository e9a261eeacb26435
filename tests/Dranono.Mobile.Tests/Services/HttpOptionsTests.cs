using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Account.Services;
using Dranono.Mobile.Services.Common.Authentication.Services;
using Dranono.Mobile.Services.Common.Http;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.Google.Services;
using Dranono.Mobile.Services.Notifications.Services;
using Dranono.Mobile.Services.PropertySearch.Services;
using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Services
{
    /// <summary>
    /// The request-option helpers: the options a request carries name the address it is sent to,
    /// built from the site's domain (UKDomain www.homesales.example in the host's settings).
    /// </summary>
    [Collection(InProcess.Name)]
    public class HttpOptionsTests
    {
        /// <summary>
        /// Read when a test runs, after the container is built: the helpers take the site config
        /// from it on first use.
        /// </summary>
        private static readonly Dictionary<string, Func<string>> Options = new Dictionary<string, Func<string>>
        {
            ["search"] = () => PropertySearchServiceOptionsHelper.UserTaskJson,
            ["users"] = () => UserServiceOptionsHelper.UserTaskJson,
            ["notifications"] = () => NotificationServiceOptionsHelper.BackgroundTaskJson(NotificatioServiceType.Core),
            ["google"] = () => GoogleServiceOptionsHelper.UserTaskJson,
            ["login"] = () => LoginServiceOptionsHelper.UserTaskJson(HttpClientType.PbClientWithoutAuth),
            ["external"] = () => new HttpServiceOptions { ClientType = HttpClientType.ExternalClient }.ToJson(),
            ["none"] = () => null,
        };

        [Theory]
        [InlineData("search", "/api/search?q=B26", "https://search.homesales.example/api/search?q=B26")]
        [InlineData("users", "/api/users/me", "https://homesales.example/users-api/api/users/me")]
        [InlineData("notifications", "/api/notifications?page=0", "https://pushnotifications-core.homesales.example/api/notifications?page=0")]
        [InlineData("google", "/maps/api/geocode/json?address=B26", "https://maps.googleapis.com/maps/api/geocode/json?address=B26")]
        [InlineData("login", "/api/login", "https://www.homesales.example/api/login")]
        [InlineData("none", "/api/config", "https://www.homesales.example/api/config")]
        [InlineData("external", "https://places.example/api/find?q=B26", "https://places.example/api/find?q=B26")]
        public async Task Request_GoesToTheBaseUrlOfItsOptions_WithItsPathAndQuery(string options, string url, string expected)
        {
            InProcess.Build();
            var network = new Network();
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            var json = Options[options]();
            if (json != null)
                request.Headers.TryAddWithoutValidation("PbRequestOptionsHeader", json);

            var response = await new HttpClientFactory(network).GetHttpClient(HttpClientType.PbClient).SendAsync(request);

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal(expected, network.Sent.RequestUri.AbsoluteUri);
            Assert.False(network.Sent.Headers.Contains("PbRequestOptionsHeader"));
        }

        /// <summary>
        /// The phone's network, answering every request with 200 and keeping the last one sent.
        /// </summary>
        private sealed class Network : IPlatformClientHandler
        {
            public HttpRequestMessage Sent { get; private set; }

            public HttpMessageHandler GetPlatformHandler() => new Handler(this);

            private sealed class Handler : HttpMessageHandler
            {
                private readonly Network _network;

                public Handler(Network network) => _network = network;

                protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
                {
                    _network.Sent = request;
                    return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = request });
                }
            }
        }
    }
}
