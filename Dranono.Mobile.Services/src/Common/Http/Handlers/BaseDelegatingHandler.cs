using System.Net.Http;
using NLog;
using Dranono.Mobile.Services.Common.Http.Options;

namespace Dranono.Mobile.Services.Common.Http.Handlers
{
    /// <summary>
    /// Base for the app's handlers: gives each a logger and the options that
    /// ParseOptionsDelegatingHandler stored on the request.
    /// </summary>
    internal abstract class BaseDelegatingHandler : DelegatingHandler
    {
        protected readonly Logger logger;

        protected BaseDelegatingHandler(HttpMessageHandler innerHandler) : base(innerHandler)
        {
            logger = LogManager.GetLogger(GetType().FullName);
        }

        /// <summary>
        /// Defaults when the request has not been through ParseOptionsDelegatingHandler.
        /// </summary>
        protected static IHttpServiceOptions GetHttpServiceOptions(HttpRequestMessage request)
        {
            return request.Properties.TryGetValue("PbRequestOptionsProperty", out var options) && options is IHttpServiceOptions httpServiceOptions
                ? httpServiceOptions
                : HttpServiceOptions.Default;
        }
    }
}
