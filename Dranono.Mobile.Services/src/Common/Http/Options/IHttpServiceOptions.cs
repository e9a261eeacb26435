/*
 * Read-only settings for an HTTP service: base URL, subdomain, client type, request task type and
 * retry policy, plus a ToJson serialisation method.
 */
namespace Dranono.Mobile.Services.Common.Http.Options
{

    public interface IHttpServiceOptions
    {
        string BaseUrl { get; }
        string SubDomain { get; }
        HttpClientType ClientType { get; }
        HttpRequestTaskType RequestTaskType { get; }
        RetryPolicyType RetryPolicy { get; }
        string ToJson();
    }
}
