using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.AppMessages;
using Dranono.Mobile.Services.Common.Http.Options;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Polly;

namespace Dranono.Mobile.Services.Common.Http.Policies
{
    /// <summary>
    /// Chooses, per request, the time each attempt may take and the retry policy
    /// RetryDelegatingHandler runs; a null policy means a single attempt.
    /// </summary>
    public static class RetryPolicies
    {
        public const int RetryLimit = 3;

        public static (TimeSpan timeout, IAsyncPolicy<HttpResponseMessage> policy) Select(IHttpServiceOptions options, HttpRequestMessage request)
        {
            var timeout = TimeSpan.FromSeconds(options.RequestTaskType == HttpRequestTaskType.AwaitableLongTimeOut ? 120 : 30);

            var retryPolicy = options.RetryPolicy;
            if (retryPolicy == RetryPolicyType.Determine)
            {
                retryPolicy = request.Method == HttpMethod.Post || request.Method.Method == "PATCH"
                    ? RetryPolicyType.NonIdempotent
                    : RetryPolicyType.Idempotent;
            }

            switch (retryPolicy)
            {
                case RetryPolicyType.Idempotent:
                    return (timeout, Build(Policy<HttpResponseMessage>
                        .Handle<HttpRequestException>()
                        .Or<TimeoutException>()
                        .OrResult(r => IsAuthenticationFailure(r) || r.StatusCode == HttpStatusCode.RequestTimeout || (int)r.StatusCode >= 500), options));
                case RetryPolicyType.NonIdempotent:
                    // The request may have reached the server on a timeout or a server error, so
                    // only a refused connection or refused credentials are tried again.
                    return (timeout, Build(Policy<HttpResponseMessage>
                        .Handle<HttpRequestException>()
                        .OrResult(IsAuthenticationFailure), options));
                default:
                    return (timeout, null);
            }
        }

        private static bool IsAuthenticationFailure(HttpResponseMessage response)
            => response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden;

        /// <summary>
        /// Waits 1, 2 then 4 seconds. Each retry records its index and the last status code in the
        /// context, and a user-started request tells the app which attempt is running.
        /// </summary>
        private static IAsyncPolicy<HttpResponseMessage> Build(PolicyBuilder<HttpResponseMessage> builder, IHttpServiceOptions options)
        {
            return builder.WaitAndRetryAsync(RetryLimit,
                attempt => TimeSpan.FromSeconds(Math.Pow(2, attempt - 1)),
                (outcome, delay, attempt, context) =>
                {
                    context["PbCurrentRetryIndex"] = attempt;
                    context["PbLastStatusCode"] = outcome.Result?.StatusCode;
                    if (options.RequestTaskType == HttpRequestTaskType.UserInitialised
                        && Mvx.IoCProvider.TryResolve(out IMvxMessenger messenger))
                    {
                        messenger.Publish(new RetryingRequestMessage(context, new RetryAttempt(attempt, RetryLimit)));
                    }

                    return Task.CompletedTask;
                });
        }
    }
}
