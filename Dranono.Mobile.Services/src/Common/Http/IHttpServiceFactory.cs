/*
 * Returns a service of type T bound to the HTTP client chosen by HttpClientType.
 */
using Dranono.Mobile.Services.Common.Http.Options;

namespace Dranono.Mobile.Services.Common.Http
{
    public interface IHttpServiceFactory
    {
        T For<T>(HttpClientType clientType);
    }
}
