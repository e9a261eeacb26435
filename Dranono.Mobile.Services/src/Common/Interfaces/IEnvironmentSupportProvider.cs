/*
 * Applies host credentials to URLs, builds Basic authentication headers from defaults or from a
 * given username and password, and exposes extra cookie data for requests.
 */
using System.Net.Http.Headers;

namespace Dranono.Mobile.Services.Common.Interfaces
{
    public interface IEnvironmentSupportProvider
    {
        string ApplyHostCredentials(string url);

        AuthenticationHeaderValue GetBasicAuthHeader();
        AuthenticationHeaderValue GetBasicAuthHeader(string username, string password);

        string AdditionalRequestCookieData { get; }
    }
}
