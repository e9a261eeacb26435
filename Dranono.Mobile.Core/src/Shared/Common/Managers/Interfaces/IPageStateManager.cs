using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Shared.Common.Managers.Interfaces
{
    /// <summary>
    /// Works out a list page's state from what its last load found.
    /// </summary>
    public interface IPageStateManager
    {
        PageState PageState { get; }
        void SetLoadingState();
        void SetLoadedState();
        void SetLoadedOfflineState();
        void SetNoResultsState(int itemCount);
        void SetOfflineState(int itemCount, bool hasCacheResult);
        void SetErrorState(int itemCount);
        void SetTimeoutState();
        void SetInvalidQueryState();
    }
}
