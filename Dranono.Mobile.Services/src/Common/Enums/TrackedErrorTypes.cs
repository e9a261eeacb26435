/*
 * Supplies string labels for tracked error types; DoLogin passes LoginUnauthorized when it reports
 * an unauthorized login.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
	public class TrackedErrorTypes
	{
        /// <summary>
        /// These fields are static but not readonly, so any code can reassign them and every later
        /// reader sees the new text; only the last two are readonly.
        /// </summary>
        public static string FrameworkViewRegistration = "FrameworkViewRegistration";
        /// <summary>
        /// The regional variants append -UK, -AU or -US to the base label.
        /// </summary>
        public static string FrameworkViewRegistrationUK = "FrameworkViewRegistration-UK";
        public static string FrameworkViewRegistrationAU = "FrameworkViewRegistration-AU";
        public static string FrameworkViewRegistrationUS = "FrameworkViewRegistration-US";
        public static string UnexpectedError = "UnexpectedError";
        public static string UnexpectedApiResponse = "UnexpectedApiResponse";
        public static string NavigatorError = "NavigatorError";
        public static string BackPressedError = "BackPressedError";
        public static string UnAuthorizedError = "UnAuthorizedError";
        public static string TryReauthenticateLimitExceededError = "TryReauthenticateLimitExceededError";
        public static string PopAsyncWithEmptyNavigationStack = "PopAsyncWithEmptyNavigationStack";
        public static string JsonDeserializationError = "JsonDeserializationError";
        public static string HttpRequestError = "HttpRequestError";
        public static string ErrorFetchingConfigurationFromService = "ErrorFetchingConfigurationFromService";
        public static readonly string LoginCacheKeyNotFound = "LoginCacheKeyNotFound";
        public static readonly string LoginUnauthorized = "LoginUnauthorized";
    }
}
