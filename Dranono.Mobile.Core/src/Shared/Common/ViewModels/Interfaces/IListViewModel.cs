using System;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Shared.Common.Helpers;

namespace Dranono.Mobile.Shared.Common.ViewModels.Interfaces
{
    /// <summary>
    /// What a list page follows on its view model: the refresh flag and the page state.
    /// </summary>
    public interface IListViewModel
    {
        bool IsRefreshing { get; }
        PageState PageState { get; }

        /// <summary>
        /// Runs the action when the named property changes; ClearWatchers drops every watcher.
        /// </summary>
        void WatchProperty(string propertyName, Action action);
        void ClearWatchers();
    }

    /// <summary>
    /// A page's list: its rows, and the item the user picks from them.
    /// </summary>
    public interface IListViewModel<TList, TItem> : IListViewModel
    {
        RangeSupportObservableCollection<TList> ListItems { get; }
        TItem SelectedItem { get; set; }
        void SelectItem(TItem item);
    }
}
