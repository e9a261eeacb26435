/*
 * Sends each request with a per-attempt timeout and retries it under the Polly policy when the
 * policy selector returns one. The cancellation token is linked through the token manager and
 * released once the send finishes. Retries share a Polly context stored on the request, which
 * CookieAuthenticationDelegatingHandler reads. User-initiated retries announce their end with a
 * RetryingRequestEndedMessage.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Polly;
using Dranono.Mobile.Services.Common.AppMessages;
using Dranono.Mobile.Services.Common.Http.Options;
using MvvmCross;
using MvvmCross.Plugin.Messenger;

namespace Dranono.Mobile.Services.Common.Http.Handlers
{
    internal sealed class RetryDelegatingHandler : BaseDelegatingHandler
    {
        private readonly IHttpRequestCancellationTokenManager _tokenProvider;
        /// <summary>
        /// Chooses, from the request and its options, the timeout for each attempt and an optional
        /// retry policy. A null policy means a single attempt with no retry.
        /// </summary>
        private readonly Func<IHttpServiceOptions, HttpRequestMessage, (TimeSpan timeout, Polly.IAsyncPolicy<HttpResponseMessage> policy)> _policySelector;
        private readonly IRetryRequestUpdater _requestUpdater;
        private readonly IMvxMessenger _messenger;

        public RetryDelegatingHandler(IHttpRequestCancellationTokenManager tokenProvider,
            Func<IHttpServiceOptions, HttpRequestMessage, (TimeSpan timeout, Polly.IAsyncPolicy<HttpResponseMessage> policy)> policySelector,
            HttpMessageHandler innerHandler)
            : base(innerHandler)
        {
            if (tokenProvider == null)
            {
                throw new ArgumentNullException(nameof(tokenProvider));
            }

            if (policySelector == null)
            {
                throw new ArgumentNullException(nameof(policySelector));
            }

            _tokenProvider = tokenProvider;
            _policySelector = policySelector;
            _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            _requestUpdater = Mvx.IoCProvider.Resolve<IRetryRequestUpdater>();
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            try
            {
                var linkedToken = _tokenProvider.GetLinkedCancellationToken(cancellationToken);
                (TimeSpan timeout, IAsyncPolicy<HttpResponseMessage> policy) selection = SelectPolicy(request);
                if (selection.policy != null)
                {
                    return await SendWithRetryAsync(request, linkedToken, selection.policy, selection.timeout);
                }
                else
                {
                    return await SendCoreAsync(request, linkedToken, selection.timeout);
                }
            }
            finally
            {
                // The token is removed in finally, keyed by the caller's token, so it is released
                // on success, failure and cancellation alike.
                _tokenProvider.RemoveToken(cancellationToken);
            }
                               
        }
              
        /// <summary>
        /// Every attempt reuses the same request object. The updater may change it using the Polly
        /// context, then SendCoreAsync sends it with a fresh timeout.
        /// </summary>
        private async Task<HttpResponseMessage> SendWithRetryAsync(HttpRequestMessage request, CancellationToken cancellationToken, IAsyncPolicy<HttpResponseMessage> policy, TimeSpan timeout)
        {
            var policyContext = GetPolicyContext(request);

            try
            {
                var response = await policy.ExecuteAsync(async (c, ct) =>
                {   
                    // apply some changes to the request 
                    await _requestUpdater.UpdateRequest(request, c);

                    // continue with the request 
                    return await SendCoreAsync(request, ct, timeout);
                }, 
                policyContext,
                cancellationToken).ConfigureAwait(false);

                return response;
            }
            finally
            {
                // Cleanup runs whatever the outcome. Removing the context means a later send of
                // the same message object starts with a new context.
                FinalizeRetry(request, policyContext);
                request.Properties.Remove("PbRequestContextProperty");
            }
        }
        
        private async Task<HttpResponseMessage> SendCoreAsync(HttpRequestMessage request, CancellationToken cancellationToken, TimeSpan timeout)
        {
            // The linked source cancels when either the incoming token or the timeout fires, so
            // the timeout applies to one attempt, not to all retries together.
            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                cts.CancelAfter(timeout);
                try
                {
                    var response = await base.SendAsync(request, cts.Token);
                    return response;
                }
                catch (OperationCanceledException opException) when (!cancellationToken.IsCancellationRequested)
                {
                    throw new TimeoutException("The network request timed out.", opException);
                }
            }
        }
       
        private (TimeSpan timeout, IAsyncPolicy<HttpResponseMessage> policy) SelectPolicy(HttpRequestMessage request)
        {
            var httpServiceOptions = GetHttpServiceOptions(request);
            return _policySelector(httpServiceOptions, request);
        }

      
        /// <summary>
        /// Reuses a context already stored on the request and refreshes its request entry.
        /// Otherwise it creates one holding the options and the request and stores it under
        /// PbRequestContextProperty.
        /// </summary>
        private Context GetPolicyContext(HttpRequestMessage request)
        {
            if(request.Properties.TryGetValue("PbRequestContextProperty", out object properties) && properties is Context context)
            {
                context["PbHttpRequest"] = request;
                return context;
            }

            var newContext = new Context
            {
                {"PbHttpOptions",  GetHttpServiceOptions(request) },
                {"PbHttpRequest", request }
            };
            request.Properties.Add("PbRequestContextProperty", newContext);
            return newContext;
        }

        /// <summary>
        /// Publishes the end message only when a retry index was recorded and the request is
        /// user-initialised. Publish failures are logged and swallowed, so they cannot replace the
        /// response or the original exception.
        /// </summary>
        private void FinalizeRetry(HttpRequestMessage request, Context context)
        {
            try
            {
                if (context.ContainsKey("PbCurrentRetryIndex") &&
                    GetHttpServiceOptions(request).RequestTaskType == HttpRequestTaskType.UserInitialised)
                {
                    _messenger.Publish(new RetryingRequestEndedMessage(context));
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to publish RetryingRequestEndedMessage message.");
            }
        }
    }
}
