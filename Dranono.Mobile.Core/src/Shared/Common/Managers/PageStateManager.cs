using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Shared.Common.Managers.Interfaces;

namespace Dranono.Mobile.Shared.Common.Managers
{
    /// <summary>
    /// Items already on the page win over a state that would hide them: an error, an empty result
    /// or going offline with cached rows on screen leaves the page loaded.
    /// </summary>
    public class PageStateManager : IPageStateManager
    {
        public PageState PageState { get; private set; } = PageState.Loading;

        public void SetLoadingState() => PageState = PageState.Loading;

        public void SetLoadedState() => PageState = PageState.Loaded;

        public void SetLoadedOfflineState() => PageState = PageState.LoadedOffline;

        public void SetNoResultsState(int itemCount) => PageState = itemCount > 0 ? PageState.Loaded : PageState.NoResults;

        public void SetOfflineState(int itemCount, bool hasCacheResult)
            => PageState = itemCount > 0 && hasCacheResult ? PageState.LoadedOffline : PageState.IsOffline;

        public void SetErrorState(int itemCount) => PageState = itemCount > 0 ? PageState.Loaded : PageState.HasError;

        public void SetTimeoutState() => PageState = PageState.Timeout;

        public void SetInvalidQueryState() => PageState = PageState.InvalidQuery;
    }
}
