/*
 * Declares URL handling: mapping a URL, optionally flagged as a deep link, to an AppUrlDataModel;
 * three bool link classifications; and checking or updating a query parameter value on a URL
 * string.
 */
using Dranono.Mobile.Services.Common.Services.DeepLinking.Models;

namespace Dranono.Mobile.Core.DeepLinking.Interfaces
{
    public interface IDeepLinkingHandler
    {
        AppUrlDataModel GetAppUrlAndData(string url, bool isDeepLink = false);
        bool IsWebNonPbLink(string url);
        bool IsWebPbSupportedLinks(string url);
        bool IsWebPbPaymentLinks(string url);
        string UpdateQueryOnUrl(string url, string parameter, string value);
        bool IsParameterSetOnUrl(string url, string parameter, string value);
    }
}
