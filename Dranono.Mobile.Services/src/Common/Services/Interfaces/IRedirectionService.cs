/*
 * Shared mutable state for app links: the link and its data, three flags, and a parameterless
 * Clear.
 */
using Dranono.Mobile.Services.Common.Services.DeepLinking.Models;

namespace Dranono.Mobile.Services.Common.Services.Interfaces
{
    public interface IRedirectionService
    {
        AppUrlDataModel AppUrlAndData { get; set; }
        bool DisableDefaultLoadPage { get; set; }
        bool IsStartupLink { get; set; }
        bool IsHomePageLoaded { get; set; }
        void Clear();
    }
}
