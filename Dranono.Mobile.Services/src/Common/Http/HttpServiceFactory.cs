using Dranono.Mobile.Services.Common.Http.Formatters;
using Dranono.Mobile.Services.Common.Http.Options;
using Refit;

namespace Dranono.Mobile.Services.Common.Http
{
    /// <summary>
    /// Builds Refit clients that read and write JSON with Json.NET, on the HttpClient of the
    /// requested type.
    /// </summary>
    public class HttpServiceFactory : IHttpServiceFactory
    {
        private readonly IHttpClientFactory _httpClientFactory;

        private static readonly RefitSettings Settings = new RefitSettings(new NewtonsoftJsonContentSerializer(), new CustomUrlParameterFormatter());

        public HttpServiceFactory(IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
        }

        public T For<T>(HttpClientType clientType)
        {
            return RestService.For<T>(_httpClientFactory.GetHttpClient(clientType), Settings);
        }
    }
}
