/*
 * Carries the outcome of one login attempt: whether it succeeded, a user-facing message, and which
 * failure kind occurred.
 */
namespace Dranono.Mobile.Services.Common.Authentication.Models.Domain
{
    public class LoginResultModel
    {
        public bool Success { get; set; }
        public bool IsTryReauthenticateLimitExceeded { get; set; }
        public bool IsUnrecognised { get; set; }
        public string Message { get; set; }
        public bool IsOffline { get; set; }
    }
}
