/*
 * Measures how long successful GET requests take and reports those slower than three seconds as a
 * GetLongResponseTime event. The event carries the path, the elapsed seconds and whether Wifi is
 * among the current connection types.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Dranono.Mobile.Services.Common.Services.Interfaces;

namespace Dranono.Mobile.Services.Common.Http.Handlers
{
    internal sealed class LongRequestDelegatingHandler : BaseDelegatingHandler
    {
        private readonly IConnectivityService _connectivityService;
        private readonly IEventTrackerService _eventTrackerService;
        private const int ResponseThresholdInSeconds = 3;

        public LongRequestDelegatingHandler(HttpMessageHandler innerHandler) : base(innerHandler)
        {
            _connectivityService = Mvx.IoCProvider.Resolve<IConnectivityService>();
            _eventTrackerService = Mvx.IoCProvider.Resolve<IEventTrackerService>();
        }

        private void TrackLongResponse(HttpRequestMessage request, TimeSpan elapsed)
        {
            // The comparison is strict: exactly 3.0 seconds is not tracked, but 3.2 seconds is.
            if (elapsed > TimeSpan.FromSeconds(ResponseThresholdInSeconds))
            {
                // Connection types are matched ignoring case, so "wifi" and "WIFI" both count.
                var isWifi = _connectivityService.GetConnectionTypes().Contains("Wifi", StringComparer.InvariantCultureIgnoreCase);
                logger.Warn($"GET ({request.RequestUri.AbsolutePath}) response time over {ResponseThresholdInSeconds} second(s)");
                var properties = new Dictionary<string, string> { { "Url", request.RequestUri.AbsolutePath }, { "sec", elapsed.TotalSeconds.ToString() }, { "Wifi", isWifi.ToString() } };
                _eventTrackerService.TrackEvent("GetLongResponseTime", properties);
            }
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // A stopwatch is started only for GET, so a null watch later marks any other method.
            Stopwatch watch = null;
            HttpResponseMessage response = null;
            if (request.Method == HttpMethod.Get)
            {
                watch = Stopwatch.StartNew();
            }

            try
            {
                response = await base.SendAsync(request, cancellationToken);
            }
            finally
            {
                // This runs in finally so timing stops even when the inner call throws. In that
                // case response stays null and nothing is tracked.
                if (watch != null) //it is a GET request
                {
                    watch.Stop();
                    // Failed responses are not reported, however slow they are.
                    if (response != null && response.IsSuccessStatusCode)
                    {
                        TrackLongResponse(request, watch.Elapsed);
                    }
                }
            }

            return response;
        }
    }
}
