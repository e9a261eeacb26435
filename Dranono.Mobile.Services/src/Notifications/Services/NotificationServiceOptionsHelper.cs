/*
 * Builds the serialised HttpServiceOptions strings used by the notification services. The service
 * type chooses which of two push-notification subdomains sits in front of the site's base domain.
 * Both public methods use the same client type and idempotent retry policy and differ only in
 * whether the request is marked user-initialised or background.
 */
using MvvmCross;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.SiteConfig;

namespace Dranono.Mobile.Services.Notifications.Services
{
    public static class NotificationServiceOptionsHelper
    {
        /// <summary>
        /// Resolved once from the MvvmCross container when the class is first touched. ISiteConfig
        /// must be registered before any method here runs, or type initialisation fails.
        /// </summary>
        private static readonly ISiteConfig siteConfig = Mvx.IoCProvider.Resolve<ISiteConfig>();

        private const string CoreDomain = "pushnotifications-core";
        private const string RegistrationDomain = "pushnotifications-registration";

        private static string GetBaseUrl(NotificatioServiceType serviceType)
        {
            var domain = serviceType == NotificatioServiceType.Core
                ? CoreDomain
                : RegistrationDomain;
            
            return "https://" + domain + "." + siteConfig.BaseDomain;
        }

        public static string UserTaskJson(NotificatioServiceType serviceType)
        {
            return new HttpServiceOptions
            {
                ClientType = HttpClientType.PbClient,
                BaseUrl = GetBaseUrl(serviceType),
                RequestTaskType = HttpRequestTaskType.UserInitialised,
                RetryPolicy = RetryPolicyType.Idempotent
            }.ToJson();
        }

        public static string BackgroundTaskJson(NotificatioServiceType serviceType)
        {
            return new HttpServiceOptions
            {
                ClientType = HttpClientType.PbClient,
                BaseUrl = GetBaseUrl(serviceType),
                RequestTaskType = HttpRequestTaskType.Background,
                RetryPolicy = RetryPolicyType.Idempotent
            }.ToJson();
        }
    }
}
