/*
 * Supplies the platform-specific HttpMessageHandler on which an HttpClient can be built.
 */
using System.Net.Http;

namespace Dranono.Mobile.Services.Common.Http
{
    public interface IPlatformClientHandler
    {
        HttpMessageHandler GetPlatformHandler();
    }
}
