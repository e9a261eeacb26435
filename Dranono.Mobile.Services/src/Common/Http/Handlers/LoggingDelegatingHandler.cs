/*
 * Writes debug-level logs of each request and response that passes through: client options, method
 * and URI, bodies and headers, with credential headers masked. All of this detail is skipped
 * unless debug is enabled. Failures are logged at error level whatever the level and are rethrown
 * unchanged.
 */
using System.Net.Http;
using System.Text;
using Dranono.Mobile.Services.Common.Http.Options;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

namespace Dranono.Mobile.Services.Common.Http.Handlers
{
    internal sealed class LoggingDelegatingHandler : BaseDelegatingHandler
    {
        /// <summary>
        /// Header names are matched ignoring case, so "cookie" and "Cookie" are both masked.
        /// </summary>
        private static readonly HashSet<string> SensitiveHeaders = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "Authorization", "Cookie", "Set-Cookie"
        };

        public LoggingDelegatingHandler(HttpMessageHandler innerHandler)
            : base(innerHandler)
        {

        }

        private async Task LogResponseDetails(HttpRequestMessage request, HttpResponseMessage response)
        {
            
            if (logger.IsDebugEnabled)
            {
                var requestPath = request.RequestUri.ToString();

                // Failed responses also log the reason phrase, which for ErrorDelegatingHandler's
                // synthetic 400 includes the failing URI.
                if (response.IsSuccessStatusCode)
                    logger.Debug("Response ({statusCode}) {requestPath}", response.StatusCode, requestPath);
                else
                    logger.Debug("Response ({statusCode}) {reasonPhrase} {requestPath}", response.StatusCode, response.ReasonPhrase, requestPath);

                // Only plain-text and JSON response bodies are read into the log. Any other media
                // type, or a missing content type, logs just the content class name.
                var isPlainText = response.Content?.Headers?.ContentType?.MediaType.Equals("text/plain") ?? false;
                var isJson = isPlainText || (response.Content?.Headers?.ContentType?.MediaType.Equals("application/json") ?? false);
                
                logger.Debug("Response Content:");
                await LogContent(response.Content, isJson);
                logger.Debug("Response Headers:");
                LogHeaders(response.Headers, response.Content?.Headers);
            }
        }

        private async Task LogRequestDetails(HttpRequestMessage request)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("Request: {method} {requestUri}", request.Method, request.RequestUri.ToString());
                logger.Debug("Request Content:");
                // Request bodies are always read as strings, whatever their content type.
                await LogContent(request.Content);
                logger.Debug("Request Headers:");
                LogHeaders(request.Headers, request.Content?.Headers);
            }
        }

        /// <summary>
        /// Logs the body as a string, or only its class name when readContent is false. A null
        /// content logs NO CONTENT, a disposed one logs DISPOSED, and any other read failure logs
        /// ERROR, so logging never fails the request.
        /// </summary>
        private async Task LogContent(HttpContent content, bool readContent = true)
        {
            if (content != null)
            {
                try
                {
                    if (readContent)
                    {
                        var responseContent = await content.ReadAsStringAsync();
                        logger.Debug("{responseContent}", responseContent);
                    }
                    else
                    {
                        logger.Debug(">>> {type} <<<", content.GetType().Name);
                    }
                }
                catch (ObjectDisposedException)
                {
                    logger.Debug(">>> DISPOSED <<<");
                }
                catch (Exception)
                {
                    logger.Debug(">>> ERROR <<<");
                }
            }
            else
            {
                logger.Debug(">>> NO CONTENT <<<");
            }
        }

        /// <summary>
        /// Merges the message and content header collections into one block wrapped in braces,
        /// skipping null collections. Each value of a multi-valued header gets its own line, and
        /// masked headers print "***", so a request cookie appears as "  Cookie: ***".
        /// </summary>
        private void LogHeaders(params System.Net.Http.Headers.HttpHeaders[] headers)
        {
            var builder = new StringBuilder();
            builder.Append(Environment.NewLine).Append("{").Append(Environment.NewLine);

            for (var i = 0; i < headers.Length; i++)
            {
                if (headers[i] != null)
                {
                    foreach (var header in headers[i])
                    {
                        var isSensitive = SensitiveHeaders.Contains(header.Key);
                        foreach (var value in header.Value)
                        {
                            builder.Append("  ");
                            builder.Append(header.Key);
                            builder.Append(": ");
                            builder.Append(isSensitive ? "***" : value);
                            builder.Append(Environment.NewLine);
                        }
                    }

                }
            }

            builder.Append('}');
            logger.Debug("{headers}", builder.ToString());
        }

        /// <summary>
        /// Reads the options already attached to the request, so the log shows the client and task
        /// type for this send.
        /// </summary>
        private void LogOptions(HttpRequestMessage request)
        {
            if (logger.IsDebugEnabled)
            {
                var httpServiceOptions = GetHttpServiceOptions(request);
                logger.Debug("Request client type: {clientType}, task type {requestTaskType}", httpServiceOptions.ClientType, httpServiceOptions.RequestTaskType);
            }
        }

        /// <summary>
        /// Options and the request are logged before sending, and the response after. The catch
        /// logs and uses a bare throw, so the original exception and its stack trace reach the
        /// caller.
        /// </summary>
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            LogOptions(request);
            await LogRequestDetails(request);
            try
            {
                var response = await base.SendAsync(request, cancellationToken);
                await LogResponseDetails(request, response);
                return response;
            }
            catch (Exception exception)
            {
                logger.Error("Request {method} {requestUri} failed!", request.Method, request.RequestUri.ToString());
                logger.Error(exception);
                throw;
            }

        }
    }
}
