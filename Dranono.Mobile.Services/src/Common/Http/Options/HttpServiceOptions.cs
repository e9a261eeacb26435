using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Common.Http.Options
{
    /// <summary>
    /// The options a request carries as JSON in its PbRequestOptionsHeader; the handlers read them
    /// back with FromJson.
    /// </summary>
    public class HttpServiceOptions : IHttpServiceOptions
    {
        /// <summary>
        /// What a request without options gets: the authenticated client, user-started, with the
        /// retry policy chosen by the request's method.
        /// </summary>
        public static IHttpServiceOptions Default => new HttpServiceOptions();

        public string BaseUrl { get; set; }
        public string SubDomain { get; set; }
        public HttpClientType ClientType { get; set; }
        public HttpRequestTaskType RequestTaskType { get; set; }
        public RetryPolicyType RetryPolicy { get; set; }

        public string ToJson() => JsonConvert.SerializeObject(this);

        public static HttpServiceOptions FromJson(string json) => JsonConvert.DeserializeObject<HttpServiceOptions>(json);
    }
}
