/*
 * Supplies an HttpClient chosen by HttpClientType, together with a parameterless Reset method.
 */
using System.Net.Http;
using Dranono.Mobile.Services.Common.Http.Options;

namespace Dranono.Mobile.Services.Common.Http
{
    public interface IHttpClientFactory
    {
        HttpClient GetHttpClient(HttpClientType clientType);

        void Reset();
    }
}
