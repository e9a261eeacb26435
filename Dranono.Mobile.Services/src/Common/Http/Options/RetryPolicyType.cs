/*
 * Lists retry choices. Determine is 0 and so the default value, alongside the idempotent,
 * non-idempotent and no-retry options.
 */
namespace Dranono.Mobile.Services.Common.Http.Options
{
    public enum RetryPolicyType
    {
        Determine,
        Idempotent,
        NonIdempotent,
        NoRetry
    }
}
