/*
 * Reasons why app initialization ends; Success is an alias of MethodEnd, so the two compare equal.
 */
namespace Dranono.Mobile.Core.Common.Infrastructure
{
    public enum InitializeEndReason
    {
        MethodEnd,
        Exception,
        AppConfigFetchError,
        AppConfigLoadError,
        AppBelowMinimumVersion,
        AppBelowRecommendedVersion,
        AppBlocked,
        Success = MethodEnd
    }
}
