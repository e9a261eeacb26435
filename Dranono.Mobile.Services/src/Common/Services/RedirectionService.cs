/*
 * Holds shared, in-memory state about a pending deep link and app startup. Clear drops only the
 * link data and leaves the three flags as they were.
 */
using Dranono.Mobile.Services.Common.Services.DeepLinking.Models;
using Dranono.Mobile.Services.Common.Services.Interfaces;

namespace Dranono.Mobile.Services.Common.Services
{
    public class RedirectionService : IRedirectionService
    {
        public AppUrlDataModel AppUrlAndData { get; set; }
        public bool DisableDefaultLoadPage { get; set; }
        public bool IsStartupLink { get; set; }
        public bool IsHomePageLoaded { get; set; }

        public void Clear()
        {
            AppUrlAndData = null;
        }
    }
}
